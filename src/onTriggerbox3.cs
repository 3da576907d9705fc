/*
 * Static flag: false while a collider not tagged terrain or zombie stays inside; true otherwise or
 * on exit.
 */
using UnityEngine;

public class onTriggerbox3 : MonoBehaviour {

public static bool boxisClear3;

public void OnTriggerStay ( Collider other3 ) {
    if(other3.tag != "terrain" && other3.tag != "zombie")
    boxisClear3 = false;
    else boxisClear3 = true;
}

public void OnTriggerExit ( Collider other3) {
    boxisClear3 = true;
}
}
