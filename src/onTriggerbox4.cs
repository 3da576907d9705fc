/*
 * Static flag: false while a collider not tagged terrain or zombie stays inside; true otherwise or
 * on exit.
 */
using UnityEngine;

public class onTriggerbox4 : MonoBehaviour {

public static bool boxisClear4;

public void OnTriggerStay ( Collider other4 ) {
    if(other4.tag != "terrain" && other4.tag != "zombie")
    boxisClear4 = false;
    else boxisClear4 = true;
}

public void OnTriggerExit ( Collider other4) {
    boxisClear4 = true;
}
}
