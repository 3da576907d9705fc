/*
 * Static flag: false while a collider not tagged terrain or zombie stays inside; true otherwise or
 * on exit.
 */
using UnityEngine;

public class onTriggerbox5 : MonoBehaviour {

public static bool boxisClear5;

public void OnTriggerStay ( Collider other5 ) {
    if(other5.tag != "terrain" && other5.tag != "zombie")
    boxisClear5 = false;
    else boxisClear5 = true;
}

public void OnTriggerExit ( Collider other5) {
    boxisClear5 = true;
}
}
