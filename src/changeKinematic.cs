/*
 * Makes every rigidbody on this object and its children kinematic in Start, then makes them all
 * non-kinematic again on the first Update.
 */
using UnityEngine;
using System.Collections;

public class changeKinematic : MonoBehaviour {
private int t = 0;

public void Start(){
	Component[] mycollider;
    mycollider = gameObject.GetComponentsInChildren(typeof(Rigidbody));

    foreach(Rigidbody collider in mycollider){
     collider.isKinematic = true;
    }

}

public void Update () {
	if(t == 0){
		StartCoroutine(Wait());
    	Component[] mycollider;
    	mycollider = gameObject.GetComponentsInChildren(typeof(Rigidbody));

    	foreach(Rigidbody collider in mycollider){
     	collider.isKinematic = false;
    	}
  }
 	// Set after the first frame, so the release never runs again.
 	t = 1;
}

public IEnumerator Wait ()
{
    yield return new WaitForSeconds(5);
}
}
