/*
 * Each frame sets yaw to a sine swing, truncated to whole degrees within ±55.
 */
using UnityEngine;

public class aq : MonoBehaviour {
public float speed = 0.3f;
public int occillate = 99;
public void Update () {
occillate = (int)(Mathf.Sin(Time.time*speed)*55);
transform.eulerAngles = Vector3.up * occillate;
}
}
