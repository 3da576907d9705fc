/*
 * Static flag: false while a collider not tagged terrain or zombie stays inside; true otherwise or
 * on exit.
 */
using UnityEngine;

public class onTriggerbox9 : MonoBehaviour {

public static bool boxisClear9;

public void OnTriggerStay ( Collider other9 ) {
    if(other9.tag != "terrain" && other9.tag != "zombie")
    boxisClear9 = false;
    else boxisClear9 = true;
}

public void OnTriggerExit ( Collider other9) {
    boxisClear9 = true;
}
}
