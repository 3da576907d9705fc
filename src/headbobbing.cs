/*
 * Bobs this object's local height on a sine wave around midpoint while the horizontal axis is
 * held, scaled by how far it is pushed, and returns it to midpoint when input stops.
 */
using UnityEngine;

public class headbobbing : MonoBehaviour{
	
	float timer = 0.0f;
	public float bobbingSpeed = 0.3f; 
	public float bobbingAmount = 0.06f; 
	public float midpoint = 1.0f;
	
	// Update is called once per frame
	public virtual void  Update (){
		float waveslice = 0.0f;
		float horizontal = Input.GetAxis("Horizontal");
		
		if (Mathf.Abs(horizontal) == 0) timer = 0.0f;
		else {
			// Sampled before timer advances, so the first moving frame gives sin(0)=0; at full
			// input the next gives sin(0.3)×0.06≈0.018.
			waveslice = Mathf.Sin(timer);
			timer = timer + bobbingSpeed;
			if (timer > Mathf.PI * 2) timer = timer - (Mathf.PI * 2);
		}
		
		if (waveslice != 0) {
		
			float translateChange = waveslice * bobbingAmount;
			float totalAxes = Mathf.Abs(horizontal);
			totalAxes = Mathf.Clamp (totalAxes, 0.0f, 1.0f); 
			translateChange = totalAxes * translateChange; 
			Vector3 cSharpConversion = transform.localPosition; cSharpConversion.y = midpoint + translateChange; transform.localPosition = cSharpConversion;

		}else {
		
			Vector3 cSharpConversion1 = transform.localPosition; cSharpConversion1.y = midpoint; transform.localPosition = cSharpConversion1;
		}
	}
}
