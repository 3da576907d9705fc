/*
 * Static flag: false while a collider not tagged terrain or zombie stays inside; true otherwise or
 * on exit.
 */
using UnityEngine;

public class onTriggerbox2 : MonoBehaviour {

public static bool boxisClear2;

public void OnTriggerStay ( Collider other2 ) {
    if(other2.tag != "terrain" && other2.tag != "zombie")
    boxisClear2 = false;
    else boxisClear2 = true;
}

public void OnTriggerExit ( Collider other2) {
    boxisClear2 = true;
}
}
