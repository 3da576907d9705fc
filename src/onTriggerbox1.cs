/*
 * Static flag: false while a collider not tagged terrain or zombie stays inside; true otherwise or
 * on exit.
 */
using UnityEngine;

public class onTriggerbox1 : MonoBehaviour {

public static bool boxisClear1;

public void OnTriggerStay ( Collider other1 ) {
    if(other1.tag != "terrain" && other1.tag != "zombie")
    boxisClear1 = false;
    else boxisClear1 = true;
}

public void OnTriggerExit ( Collider other1b) {
    boxisClear1 = true;
}
}
