/*
 * Spins about local Y; one rpm is 360/60 = 6 degrees per second.
 */
using UnityEngine;

public class rotate : MonoBehaviour {
public float rpm = 6f;
	public void Update () {
		transform.Rotate(0, 6*rpm*Time.deltaTime, 0);
	}
}
