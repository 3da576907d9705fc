using UnityEngine;
using System.Collections;

[System.Serializable]
public class zombieChase5 : MonoBehaviour {
	
	//World space, character knows where on map even when off screen
	public float VisionDistance = 99;
	public float movementSpeed = 1.5f;

	public Transform deadReplacement;
 	public Transform lookatobj;
 	public Transform lookatbox;
 	public onTriggerbox5 boxScript; 
	
	// sounds
	public AudioClip z_walk1;
  	public AudioClip z_walk2;
  	public AudioClip z_walk3;
  	public AudioClip z_walk4;
  	public AudioClip z_attack1;
  	public AudioClip z_attack2;
  	public AudioClip z_attack3;
  	public AudioClip z_growling;
 	public AudioClip z_hurt;
  	public AudioClip z_death;
 	
	private int Zombnum = 5;
	private GameObject player;
	private CharacterController charController;
	private Vector3 movementDirection;
	private Vector3 oldPosition;
	private int hpoints;
	
	private float rotationSpeed = 0.5f;
	private float rotationDamping = 6.0f;
	
	private bool isClear5 = true;
	private bool isAvoiding;

	private Vector3 spawnPos;
	
	//Sequencing
	private int stage;
	private float walktimer;
	private int t;
	private float pause;

	private bool canRespawn;

	public void FixedUpdate(){ //Avoid too many Raycast(AI) calls per moments between each updates
		if(canRespawn == false || hpoints <= 0) return;
		Vector3 endcast;
		float rayDist;
		
		// Only colliders on the "playerz" layer can block or end the sight ray.
		int mask = 1 << LayerMask.NameToLayer("playerz");
				
		if (transform.position.y < -10) {
 			transform.position = new Vector3(transform.position.x,10,transform.position.z);
 		 }
		endcast = transform.position;
		// The ray starts at the top of the controller so low obstacles do not hide the player.
		endcast.y = endcast.y + charController.height;
		Vector3 fwd = (player.transform.position - endcast);
		fwd = fwd.normalized;
		rayDist = Vector3.Distance(transform.position, player.transform.position);
		movementDirection = Vector3.zero;
		RaycastHit hit;
		
		if (Physics.Raycast (endcast, fwd, out hit, VisionDistance, mask) && hit.collider.gameObject == player){ //Visibility of target
				movementDirection = (fwd);
				movementDirection.y = 0;
				movementDirection = movementDirection.normalized; //Movement speed can vary
				if(movementDirection != Vector3.zero){
					if(rayDist < 1.5f){	//Attack
						if(audio.isPlaying == false) 
							SelectAudioClip("attack");
						animation.CrossFade("Z_attack2");
						// One hit per second, for 5 to 14 damage.
						if(pause <= 0){ //Delay between hit with a little bit randomness
							pause = 1.0f;
							t = Random.Range(5,15);
							player.SendMessage("PlayerDamage",t);
						}
						else
							pause -= Time.deltaTime;
					}
					else if(rayDist < 3){ //Maintain close
						animation.CrossFade("Z_attack");
						Walk();
					}
					else if(rayDist > this.VisionDistance - 3){ //Look at target before following
						transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movementDirection, Vector3.up), rotationSpeed * Time.deltaTime * rotationDamping);
						animation.CrossFade("Z_idle2");
					}
					else{ //Hunt
						animation.CrossFade("Z_walk1");
						Walk();
					}
				}
		}
		else{ //Not visible
			animation.CrossFade("Z_idle2");
			if(audio.isPlaying == false) 
				SelectAudioClip("growl");
		}
	}
	public void Walk(){
		float oldrayDist;
		oldrayDist = Vector3.Distance(transform.position,oldPosition);
		// Moving under 0.005 units since the last unblocked step counts as blocked; after one
		// second of this, avoidance takes over.
		if (oldrayDist < 0.005f){ //Sensing a blocking object, Avoidance
			walktimer += Time.deltaTime;
			if (walktimer > 1){ //Triggers AvoidSequence if far removed from objective
				isAvoiding = true;
			}
		} else if (!isAvoiding) walktimer = 0;
		
		if (isAvoiding == true){
			AvoidSequence();
		}
		else{
			// oldPosition is only refreshed on free steps, so a blocked zombie keeps being
			// measured against the same spot.
			oldPosition = transform.position;
			transform.rotation = Quaternion.LookRotation(movementDirection,Vector3.up);
			charController.SimpleMove(movementDirection * movementSpeed);
		}
		if(audio.isPlaying == false) 
			SelectAudioClip("walk");
	}
	
	/// <summary>
	/// Stages: 0 picks a side, 1 pivots until the box is clear, 2 walks toward lookatbox for 4 s, 3
	/// turns back to the player for 0.5 s, 4 idles. Several stages can run in one call because the
	/// checks fall through.
	/// </summary>
	public void AvoidSequence(){ //Avoidance Fake AI
		isClear5 = onTriggerbox5.boxisClear5;
	//Prepare Go around
		if (stage == 0){
  		 	stage = 1;
  		 	walktimer = 0;
  		 	t = Random.Range(1,100);
 		 	// Range(1,100) yields 1 to 99, so t < 50 picks a clockwise pivot a little under half
 		 	// the time.
 		 	if(t < 50){
  		 		t = 1;
  		 	}else{
  		 		t = -1;
  		 	}
  		 }
	//Pivot around blocking object with a direction
 		if (stage == 1){
  		 	if (isClear5 == false){	
  		 		// t is +1 or -1 here, so the pivot turns 0.03 degrees per step in the chosen
  		 		// direction.
  		 		lookatobj.Rotate(Vector3.up,0.03f*t);
  				transform.LookAt(lookatbox);
  		 		Quaternion rot = transform.rotation;
  		 		rot.x = 0;
  		 		transform.rotation = rot;
  		 		rot = transform.rotation;
  		 		rot.z = 0;
  		 		transform.rotation = rot;
  		 	   
  		 		walktimer += Time.deltaTime;
  		 		if (walktimer > 4){	//Falsely moving around so we can have time to joint back in general direction of target
  		 			stage = 4;
  		 			walktimer = 0;
  		 		}
  		 	}
  		 	else{
  		 		stage = 2;
  		 		walktimer = 0;
  		 	}
  		 }
	//Towards SafePoint, otherwise turn around the blocking object
  		if (stage == 2){
  		 	if (isClear5 == false){	
  		 		stage = 1;
  		 	}
  		 	else{
  		 		movementDirection = (lookatbox.position - transform.position);
  		 		movementDirection.y = 0;
  		 		movementDirection = movementDirection.normalized; //Movement speed can vary
  		 		charController.SimpleMove(movementDirection * movementSpeed);
  		 		if(audio.isPlaying == false) 
					SelectAudioClip("walk");
				
  		 		walktimer += Time.deltaTime;
  		 		if (walktimer >4){
  		 			stage = 3;
  		 			walktimer =0;
  		 		}
  		 	}
  		 }
	//Look at target before Going out of AvoidSequence
  		if (stage == 3){
  		 	movementDirection = (player.transform.position - transform.position);
  		 	movementDirection.y = 0;
  		 	movementDirection = movementDirection.normalized;
  		 	transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movementDirection, Vector3.up), rotationSpeed * Time.deltaTime * rotationDamping);
  			
  			walktimer += Time.deltaTime;
  			if (walktimer >0.5f){
  				isAvoiding = false;
  		 		walktimer = 0;
  		 		oldPosition = transform.position;
  		 		stage = 0;
  		 		isClear5 = true;
  		 	}
  		 }
	//Standing pause between getting out of Avoidance and resuming following
 		if (stage == 4){ 
 			// Drawn once, as the stage starts with walktimer at 0, so the idle lasts 3 to 9 seconds.
 			if(walktimer == 0) t = Random.Range(3,10);
 			animation.CrossFade("Z_idle2");
 			walktimer += Time.deltaTime;
 			if (walktimer > t){
 				walktimer =0;
  		 		oldPosition = transform.position;
  		 		stage = 3;
  		 	}
		} 
	}
	public IEnumerator ApplyDamage(Vector3 info){
		// The damage vector packs damage in x and a headshot flag in y; y is read but not used
		// here.
		float damage = info.x;
		float headshot = info.y;
		// Hits on a zombie already at zero or below are ignored, so death and respawn run once per
		// life.
		if (hpoints > 0){
			hpoints = (int)(hpoints - damage);
			AudioSource.PlayClipAtPoint(z_hurt,transform.position);
			if (hpoints <= 0){ //Death
				AudioSource.PlayClipAtPoint(z_death,transform.position); //Both audios overlap with "Sound FX Set 3"
				Transform dead = (Transform)Instantiate(deadReplacement, transform.position, transform.rotation);
				SkinnedMeshRenderer meshrender = (SkinnedMeshRenderer)transform.Find("Mesh1").GetComponent(typeof(SkinnedMeshRenderer));
				meshrender.enabled = false;

				// Wait and respawn
				yield return new WaitForSeconds(.5f);
				// Moved aside while the corpse stands in its place, then the mesh is shown again
				// before the second wait.
				transform.position = new Vector3(0,0,0); //Out of the way
				meshrender.enabled = true;
				yield return new WaitForSeconds(2);
				// getting a different spawn for it
				gameMaster other = (gameMaster)FindObjectOfType(typeof(gameMaster));
				// The spawn result is read back from the static gameMaster.spawnPosition, not from
				// a return value.
				other.NewSpawnPoint(typeof(Vector3),Zombnum);
				spawnPos = gameMaster.spawnPosition;
				// respawn zombie
				if(spawnPos == Vector3.forward){ 
					hpoints = Random.Range(100, 150);
					spawnPos.z = spawnPos.z + Zombnum * 0.3f;
					transform.position = spawnPos;

				}
				// someone is really close to it
				else if(spawnPos == Vector3.zero){ 
					canRespawn = false;
				}else{ // new spawn set zombie 
					hpoints = Random.Range(50, 100);
					// Offsets each zombie along z by its number so several can share a spawn
					// point, e.g. 5 * 0.3 = 1.5 units.
					spawnPos.z = spawnPos.z + Zombnum * 0.3f;
					transform.position = spawnPos;
				}
			}
		}
	}
	public void SelectAudioClip(object type){
		audio.clip = null;

		if(Equals(type, "walk")){
			// Values 5 to 8 leave the clip null, so some walk steps play nothing.
			t = Random.Range(1,9);
			if(t == 1)
				audio.clip = z_walk1;
			if(t == 2)
				audio.clip = z_walk2;
			if(t == 3)
				audio.clip = z_walk3;
 			if(t == 4)
				audio.clip = z_walk4;
		}else if(Equals(type, "attack")){
			audio.Stop();
			t = Random.Range(1,4);
			if(t == 1)
				audio.clip = z_attack1;
			if(t == 2)
				audio.clip = z_attack2;
 			if(t == 3)
				audio.clip = z_attack3;
		}else if(Equals(type, "growl")){
			// Range(1,3) yields 1 or 2, choosing between the fourth walk clip and the growl.
			t = Random.Range(1,3);
			if(t == 1)
				audio.clip = z_walk4;
			if(t == 2)
				audio.clip = z_growling;
		}
		audio.Play();
	}
	//Functions
	public void Start(){
		// Seeds from the current second, so zombies started in the same second share a sequence.
		Random.seed = System.DateTime.Now.Second;
		hpoints = Random.Range(50, 100);
		player = GameObject.Find("Player");
		charController = (CharacterController)GetComponent(typeof(CharacterController));
		oldPosition = new Vector3(0,0,0);
		canRespawn = true;
	}
	public static void CopyTransformsRecurse(Transform src, Transform dst) {
   		dst.position = src.position;
   		dst.rotation = src.rotation;

		foreach (Transform child in dst) {
			Transform curSrc = src.Find(child.name);
			if (curSrc) CopyTransformsRecurse (curSrc, child);
		}
	}
}
