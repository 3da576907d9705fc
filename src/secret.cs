/*
 * Once guncontrol.hasGun is true, turns this object to yaw 270 a single time.
 */
using UnityEngine;

public class secret : MonoBehaviour {
public int t;

	public void FixedUpdate () 
	{	if(guncontrol.hasGun && t==0){
		int n = 270;
		Vector3 eulerAngles =  transform.eulerAngles;
		eulerAngles.y  =n ;
		transform.eulerAngles = eulerAngles;
		
		t = 1;
		}
	}
}
