/*
 * Counts down from countdown. Five seconds in, it turns off child colliders and physics. At zero
 * it starts to sink ever faster, and below -4 it destroys the object.
 */
using UnityEngine;

public class die_sink : MonoBehaviour {

public float countdown=10;
private float waitt=5;
private bool isDisabled;

public void Update(){
countdown -= Time.deltaTime;

if(countdown < waitt && !isDisabled)
DisableAll(transform);

if(countdown <= 0){
	// countdown is negative here, so the drop per frame grows: at -2 it is 0.01 units.
	float tran = transform.position.y +  (countdown*0.005f);
	Vector3 position =  transform.position;

	position.y  = tran ;
	transform.position = position;
	if(countdown < -4)
	Destroy(gameObject);
}



}

public void DisableAll (Transform trp) {
	for (int i = 0; i < trp.childCount; i++) {

		Transform child = trp.GetChild(i);
		DisableAll(child);
      	if(child.collider)
      	child.collider.enabled = false;
    	if(child.rigidbody)
    	child.rigidbody.isKinematic = true;
	}
	isDisabled = true;
}

public void Awake(){
// Turns the five-second delay into a countdown threshold: with countdown 10 it becomes 5.
waitt = countdown-waitt;
}

}
