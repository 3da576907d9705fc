using UnityEngine;
using System.Collections;

[System.Serializable]

 public class zombieChase3 : MonoBehaviour
{
	
	public float VisionDistance = 99;
	public float movementSpeed = 1.5f;
	private int Zombnum = 3;
	
	public Transform deadReplacement;
	public Transform lookatobj;
	public Transform lookatbox;
	public onTriggerbox3 boxScript;

	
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
	
	private GameObject player;
	private CharacterController charController;
	
	//AI
	private Vector3 movementDirection;
	private Vector3 oldPosition;
	private int hpoints;
	private float rotationSpeed = 0.5f;
	private float rotationDamping = 6.0f;
	private bool isClear3 = true;
	private bool isAvoiding;
	private Vector3 spawnPos;
	private int stage;
	private float walktimer;
	private int t;
	private float pause;
	
	private bool canRespawn;
	
	public void FixedUpdate(){
		if(!canRespawn || hpoints <= 0){
			return;
		}
		
		if(transform.position.y < -10){
			Vector3 position = transform.position;
			position.y = 10;
			transform.position = position;
		}
		Vector3 rayOrigin = transform.position;
		rayOrigin.y += charController.height;
		Vector3 rayDirection = player.transform.position - rayOrigin;
		rayDirection = rayDirection.normalized;
		float distance = Vector3.Distance(transform.position,player.transform.position);
		
		// Only colliders on the "playerz" layer can block or satisfy the sight ray, so any other
		// geometry is ignored and the player must be on that layer to be seen at all.
		int layermaskz = 1 << LayerMask.NameToLayer("playerz");
		  
		movementDirection = Vector3.zero;
		
		RaycastHit hit;
		// Movement and attacks happen only while the ray reaches the player; otherwise the zombie
		// idles and growls.
		if (Physics.Raycast (rayOrigin, rayDirection, out hit, VisionDistance, layermaskz) && hit.collider.gameObject == player) {
			movementDirection = rayDirection;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			if(movementDirection != Vector3.zero){
				if (distance < 1.5f){
					if(audio.isPlaying == false){
						SelectAudioClip("attack");
					}
					animation.CrossFade("Z_attack2");
					// Damage is applied at most about once per second: pause is refilled to 1 and
					// counted down by frame time between hits. Random.Range with ints excludes the
					// maximum, so each hit does 5 to 14.
					if(pause <= 0){
						pause = 1;
						t = Random.Range(5,15);
						player.SendMessage("PlayerDamage", t);
					}else{
						pause -= Time.deltaTime;
					}
				}else{
					if (distance < 3){
						animation.CrossFade("Z_attack");
						Walk();
					}else if (distance > (VisionDistance - 3)){
						transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(movementDirection,Vector3.up),rotationSpeed*Time.deltaTime*rotationDamping);
						animation.CrossFade("Z_idle2");
					}else{
						animation.CrossFade("Z_walk1");
						Walk();
					}
				}
			}
		}else{
			animation.CrossFade("Z_idle2");
			if(audio.isPlaying == false){
				SelectAudioClip("growl");
			}
		}
	}
	
	public void Walk(){
		//calculate distance that mobile has travelled since last update
		float distToOldPos = Vector3.Distance(transform.position,oldPosition);
		
		// Being stuck is judged by barely moving since the last update; after more than 1 second
		// stuck in a row the avoidance sequence takes over.
		if (distToOldPos < 0.005f){
			walktimer += Time.deltaTime;
			if (walktimer > 1){
				isAvoiding=true;
			}
		} else if (!isAvoiding) walktimer = 0;

		if (isAvoiding){
			AvoidSequence();
		}else{
			//character is moving fine, update old position and do walkingstuff
			oldPosition = transform.position;
			transform.rotation = Quaternion.LookRotation(movementDirection,Vector3.up);
			charController.SimpleMove(movementDirection * movementSpeed);
		}
		if(audio.isPlaying == false){
			SelectAudioClip("walk");
		}
	}
	
	public void AvoidSequence() {
		//First checking if there is anything is detected by any etc..
		isClear3 = onTriggerbox3.boxisClear3;
		
		//Figure out which route to try first.
		if(stage == 0){
			stage = 1;
			walktimer = 0;
			// Range(1,100) gives 1..99, so t < 50 picks the +1 turn direction slightly less than
			// half the time (49 of 99).
			t = Random.Range(1,100);
			if (t < 50){
				t = 1;
			}else{
				t = -1;
			}
		}
		
		//Mobile pauses for a moment and try to find some walky-ways using raycasts.
		if (stage == 1){
			if(isClear3 == false){
				// Swings the probe object by 0.03 degrees per step in the chosen direction until
				// the trigger box reports clear, or gives up after 4 seconds.
				lookatobj.Rotate(Vector3.up,0.03f*t);
					
				//Looking for a route
				transform.LookAt(lookatbox);
				// Only the yaw from LookAt is kept by zeroing the x and z quaternion parts one at
				// a time, so the body stays upright.
				Quaternion rotation = transform.rotation;
				rotation.x = 0;
				transform.rotation = rotation;
				rotation = transform.rotation;
				rotation.z = 0;
				transform.rotation = rotation;
				walktimer +=Time.deltaTime;
				if(walktimer >4){
					stage = 4;
					walktimer = 0;
				} 
			}else{
				//route found, go to stage 2 to walk there
				stage=2;
				walktimer=0;
			}
		}
		
		//walktimer is used to prevent avoiding taking too long.
		
		//object trying to get to the route he "found"
		if (stage == 2){
			if(isClear3 == false){
				stage = 1;
				return;
			}
			movementDirection = lookatbox.position - transform.position;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			charController.SimpleMove(movementDirection * movementSpeed);
			if(audio.isPlaying == false){
				SelectAudioClip("walk");
			}
			walktimer+= Time.deltaTime;
			// Walking toward the found route is capped at 4 seconds before turning back toward the
			// player.
			if(walktimer >4){//super duper time out
				stage = 3;
				walktimer = 0;
			}
		}
		
		//monster active again, will continue towards player if
		//everything is ok.
		if(stage == 3){
			movementDirection = player.transform.position - transform.position;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(movementDirection,Vector3.up),rotationSpeed*Time.deltaTime*rotationDamping);
			walktimer += Time.deltaTime;
			// After half a second of turning toward the player, avoidance ends; oldPosition is
			// reset so the stuck check starts fresh.
			if(walktimer > .5f){	
				//assuming everything is ok, done ave.
				isAvoiding = false;
				walktimer = 0;
				oldPosition = transform.position;
				stage = 0;
				isClear3 = true;
			}
		}
		
		//if search is not working....
		if (stage == 4){
			// Drawn once, as the stage starts with walktimer at 0, so the idle lasts 3 to 9 seconds.
			if(walktimer == 0) t = Random.Range(3,10);//random find time
			animation.CrossFade("Z_idle2");
			walktimer +=Time.deltaTime;
			if(walktimer >t){ //after ¤ecided amount of time look for player
				walktimer = 0;
				oldPosition = transform.position;
				stage = 3;
			}
		}
	}

	public IEnumerator ApplyDamage(Vector3 info){
		float damage = info.x;
		float headshot = info.y;
		// A zombie already at zero or below ignores further hits, so death handling runs only
		// once.
		if(hpoints <= 0 ){
			yield break;
		}
		hpoints = (int)(hpoints - damage);
		Transform dead;
		
		AudioSource.PlayClipAtPoint(z_hurt,transform.position);
		
		//if zomb is dead, it will be replaced by a skeleton and being removed after
		//two sec. at the original spawnpoint until next zombie from "queue" is able
		//to respawn
		if(hpoints <= 0){
			AudioSource.PlayClipAtPoint(z_death,transform.position);
	        dead = (Transform)Instantiate(deadReplacement,transform.position,transform.rotation);
	        
	        SkinnedMeshRenderer meshrender = (SkinnedMeshRenderer)transform.Find("Mesh1").GetComponent(typeof(SkinnedMeshRenderer));
	        meshrender.enabled = false;
			yield return new WaitForSeconds(0.5f);
			
			//spawns safely out of the way (Vector3.zero is under the terrain)
			transform.position = Vector3.zero;
			meshrender.enabled = true;
			yield return new WaitForSeconds(2);
			 
			gameMaster other = (gameMaster)FindObjectOfType(typeof(gameMaster));
			other.NewSpawnPoint(typeof(Vector3),Zombnum);
			spawnPos = gameMaster.spawnPosition;
			
			if(spawnPos == Vector3.forward){
				hpoints = Random.Range(100,150);
				// Offsets each zombie along z by its number, e.g. 3 * 0.3 = 0.9, so zombies
				// sharing a spawn point do not overlap.
				spawnPos.z += Zombnum *0.3f;
				transform.position = spawnPos;
			}
			
			// A Vector3.zero spawn position means no respawn; canRespawn false stops FixedUpdate
			// for good.
			else if(spawnPos == Vector3.zero){
				canRespawn = false;
			}else{
				hpoints = Random.Range(50,100);
				spawnPos.z += Zombnum *0.3f;
				transform.position = spawnPos;
			}
		}
	}
	
	public void SelectAudioClip (object type) {//Getting an audio clip depending on action
		
		//shuffle through walking clips
		audio.clip = null;
		if (object.Equals(type, "walk")) {
			// Range(1,9) yields 1..8, so half the draws leave the clip null and the walk sound is
			// silent that time.
			t = Random.Range(1,9);
			if(t == 1){
				audio.clip = z_walk1;
				}
			if(t == 2){
				audio.clip = z_walk2;
				}
			if(t == 3){
				audio.clip = z_walk3;
				}
			if(t == 4){
				audio.clip = z_walk4;
				}
		
		} else if (object.Equals(type, "attack")){
			audio.Stop();
			t = Random.Range(1,4);
			if(t == 1){
				audio.clip = z_attack1;
				}
			if(t == 2){
				audio.clip = z_attack2;
				}
			if(t == 3){
				audio.clip = z_attack3;
				}
			
		} else if (object.Equals(type, "growl")){
			t = Random.Range(1,3);
			if(t == 1){
				audio.clip = z_walk4;
				}
			if(t == 2){
				audio.clip = z_growling;
				}
		}
		
		audio.Play();
	}
	
	public void Start() {
		Random.seed = System.DateTime.Now.Second;
		hpoints = Random.Range(50,100);
		player = GameObject.Find("Player");
		charController = (CharacterController)GetComponent(typeof(CharacterController));
		oldPosition = new Vector3(0,0,0);
		canRespawn = true;
	}
	
	public static void CopyTransformsRecurse (Transform src, Transform dst) {
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst) {
			// Match the transform with the same name
			Transform curSrc = src.Find(child.name);
			if (curSrc) 
		    	CopyTransformsRecurse (curSrc, child);
		}
	}
}
