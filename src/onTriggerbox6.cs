/*
 * Static flag: false while a collider not tagged terrain or zombie stays inside; true otherwise or
 * on exit.
 */
using UnityEngine;

public class onTriggerbox6 : MonoBehaviour {

public static bool boxisClear6;

public void OnTriggerStay ( Collider other6 ) {
    if(other6.tag != "terrain" && other6.tag != "zombie")
    boxisClear6 = false;
    else boxisClear6 = true;
}

public void OnTriggerExit ( Collider other6) {
    boxisClear6 = true;
}
}
