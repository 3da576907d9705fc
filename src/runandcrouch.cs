/*
 * Sets the player's speed, crouch height and footstep audio on each physics step. Shift selects
 * run and c selects crouch, which wins because it is checked last. The chosen speed caps the
 * motor, and backward speed is halved by integer division, so a walk speed of 3 gives 1.
 */
using UnityEngine;

public class runandcrouch : MonoBehaviour {

	public float walkSpeed = 3;
	public float crchSpeed = 2;
	public float runSpeed = 6;

	public AudioClip soft_walk;
	public AudioClip soft_run;
	public AudioClip hard_walk;
	public AudioClip hard_run;
	public AudioClip wood_walk;
	public AudioClip wood_run;
	public AudioClip water_walk;

private CharacterMotor cMotor;
private CharacterController cControl;
private Transform tr;
public Transform gchecker;
	private float height;
	private int speed;
	
	public void Start(){
	cMotor = (CharacterMotor)gameObject.GetComponent(typeof(CharacterMotor));
	tr = gameObject.transform;
		cControl = (CharacterController)gameObject.GetComponent(typeof(CharacterController));
		height = cControl.height;
	}
	
	public void FixedUpdate () {
		
		// Inside FixedUpdate, Time.deltaTime reads the fixed step, so this pauses the editor only
		// when that step exceeds 0.5 s.
		if(1f/Time.deltaTime < 2)
		Debug.Break();
		
			// While intro text is shown, speed, height and step sounds are left untouched.
			if(PlayerGUI.introText.Length > 0) return;

		float newHeight = height;
			speed = (int)walkSpeed;
			if(Input.GetKey("left shift") || Input.GetKey("right shift") ) speed = (int)runSpeed;
			if(Input.GetKey("c") ){ newHeight = 0.5f*height; speed = (int)crchSpeed;}
		
		// Runs before the caps are set, so water forcing walk speed limits movement in this same
		// step.
		PlayStepSounds();
		
			cMotor.movement.maxForwardSpeed = speed;
			cMotor.movement.maxSidewaysSpeed = speed;
			cMotor.movement.maxBackwardsSpeed = speed/2;
		
		
		float oldHeight = cControl.height;
		// Closes a fraction 5*dt of the gap: at a step of 0.02 s that is 10% per step.
		cControl.height = Mathf.Lerp(cControl.height, newHeight, 5f * Time.deltaTime);
		// Shifts the transform by half the height change, so the capsule's bottom stays in place.
		float center = tr.position.y + (cControl.height - oldHeight) / 2;
		Vector3 position = tr.position;
		position.y = center;
		tr.position = position;	
	}
	
	public void PlayStepSounds(){
	if(cControl.velocity.magnitude > 0.3f){
			RaycastHit hit = new RaycastHit();
			float rayDistance = 2;
			Vector3 ray = new Vector3(0, -1, 0-0.1f);
			
			if(Physics.Raycast(gchecker.position,ray,out hit,rayDistance)){
				if(hit.collider.tag == "hard"){
				if(speed == walkSpeed) audio.clip = hard_walk;	
				if(speed == runSpeed)audio.clip = hard_run;	
				}else
				if(hit.collider.tag == "wood"){
				if(speed == walkSpeed) audio.clip = wood_walk;	
				if(speed == runSpeed)audio.clip = wood_run;
				}else
				if(hit.collider.tag == "water"){
				speed = (int)walkSpeed;
				audio.clip = water_walk;
				}else{
				// At crouch speed no branch matches, so the clip set last stays in use.
				if(speed == walkSpeed) audio.clip = soft_walk;	
				if(speed == runSpeed)audio.clip = soft_run;	
				}
				
			}
			 	if( !audio.isPlaying ) audio.Play();
	}else audio.Stop();
	}
	
	public void HeadBobbing(){}
	
}
