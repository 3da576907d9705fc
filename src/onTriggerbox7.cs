/*
 * Static flag: false while a collider not tagged terrain or zombie stays inside; true otherwise or
 * on exit.
 */
using UnityEngine;

public class onTriggerbox7 : MonoBehaviour {

public static bool boxisClear7;

public void OnTriggerStay ( Collider other7 ) {
    if(other7.tag != "terrain" && other7.tag != "zombie")
    boxisClear7 = false;
    else boxisClear7 = true;
}

public void OnTriggerExit ( Collider other7) {
   boxisClear7 = true;
}
}
