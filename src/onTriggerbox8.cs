/*
 * Static flag: false while a collider not tagged terrain or zombie stays inside; true otherwise or
 * on exit.
 */
using UnityEngine;

public class onTriggerbox8 : MonoBehaviour {

public static bool boxisClear8;

public void OnTriggerStay ( Collider other8 ) {
    if(other8.tag != "terrain" && other8.tag != "zombie")
   	boxisClear8 = false;
    else boxisClear8 = true;
}

public void OnTriggerExit ( Collider other8) {
    boxisClear8 = true;
}
}
