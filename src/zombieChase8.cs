/*
 * Drives one zombie that sees the player by a physics ray, then idles, walks toward them or
 * strikes them depending on distance. Walk detects when the character is stuck and hands control
 * to AvoidSequence, a staged detour that steers by the lookatobj/lookatbox transforms and the
 * shared onTriggerbox8.boxisClear8 flag. ApplyDamage is a coroutine that runs the death, then asks
 * gameMaster for a new spawn point and either revives the zombie or disables it. The int field t
 * is shared scratch state: the damage roll, turn sign, idle length and audio choice all overwrite
 * it.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
	public class zombieChase8 : MonoBehaviour
	{
		public float VisionDistance = 99.0f;
		public float movementSpeed = 1.5f;
		public Transform deadReplacement;
		public Transform lookatobj;
		public Transform lookatbox;
		public onTriggerbox8 boxScript;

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
		int Zombnum = 8;

		GameObject player;

		CharacterController charController;

		Vector3 movementDirection = Vector3.zero;
		Vector3 oldPosition;

		int hpoints;



		/// <summary>
		/// Slerp factor per step is rotationSpeed * rotationDamping * deltaTime, 3 per second, so
		/// at a 0.02 s step each turn closes 6% of the remaining angle.
		/// </summary>
		private float rotationSpeed = 0.5f;
		private float rotationDamping = 6.0f;
		bool isClear8 = true;
		bool isAvoiding = false;


		Vector3 spawnPos;

		int stage = 0;

		float walktimer = 0.0f;
		int t = 0;
		float pause = 0.0f;
		bool canRespawn = false;
	
		public virtual void FixedUpdate() 
	{
		// Also stops all chasing for good once canRespawn is cleared in ApplyDamage, or while
		// hpoints is down during the death coroutine.
		if (!(canRespawn) || hpoints <= 0) {
			return;
		}

		if (transform.position.y < -10) {
			Vector3 resetPosition = transform.position;
			resetPosition.y = 10;
			transform.position = resetPosition;
		}

		
		// The ray starts one controller height above the pivot, but distance_towards_player below
		// is measured from the pivot itself.
		Vector3 robotPos = transform.position;
		robotPos.y = robotPos.y + charController.height;
		Vector3 direction = player.transform.position - robotPos;
		direction = direction.normalized;
		float distance_towards_player = Vector3.Distance(transform.position,player.transform.position);
		int laserMask = 1 << LayerMask.NameToLayer("playerz");
		

		movementDirection = Vector3.zero;
			RaycastHit hit = new RaycastHit();
			// The ray only hits colliders on the "playerz" layer, and it counts only if that
			// collider's GameObject is the player object itself.
			if (Physics.Raycast (robotPos,direction,out hit,VisionDistance,laserMask) && hit.collider.gameObject == player) {
				movementDirection = direction;
				movementDirection.y = 0;
				movementDirection = movementDirection.normalized;
				if (movementDirection != Vector3.zero) {
					// Distance bands: at least VisionDistance - 3 (96 by default) means idle and
					// turn; 3 up to that means walk; 1.5 to 3 means attack animation while still
					// walking; under 1.5 means melee.
					if (distance_towards_player >= 1.5f) {
					if (distance_towards_player >= 3) {
						if (distance_towards_player > VisionDistance - 3) {
							animation.CrossFade ("Z_idle2");
							transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(movementDirection), rotationSpeed * Time.deltaTime * rotationDamping);

						} else {
							animation.CrossFade ("Z_walk1");
							Walk();
						}
					} else {
						animation.CrossFade ("Z_attack");
						Walk();
					}
				} else {
					if (!(audio.isPlaying)) {
						SelectAudioClip("attack");
					}
					animation.CrossFade ("Z_attack2");
					// A hit lands at once, then every 1 second while in range; Range(5,15) yields
					// 5 to 14 damage. The countdown only runs while in melee range.
					if (pause <= 0) {
						pause = 1.0f;
						t = UnityEngine.Random.Range (5,15);
						player.SendMessage("PlayerDamage", t);
					}

					else {
							pause -= Time.deltaTime;
						}

				}
			}
			} else {
					animation.CrossFade("Z_idle2");
					if (!(audio.isPlaying)) {
					SelectAudioClip("growl");
				}
			}
		}

		public virtual void Walk() {
			float distFromOldPoint = Vector3.Distance(transform.position,oldPosition);

			// Moving under 0.005 units since the last call counts as stuck; more than 1 second of
			// that starts avoidance. oldPosition is frozen while avoiding.
			if (distFromOldPoint < 0.005f) {
				walktimer += Time.deltaTime;
				if (walktimer > 1.0f) {
					isAvoiding = true;
				}
			} else if (!isAvoiding) walktimer = 0;

			if (!(isAvoiding)) {
				oldPosition = transform.position;
				charController.SimpleMove(movementDirection * movementSpeed);
				transform.rotation = Quaternion.LookRotation(movementDirection);


			} else {
				
				AvoidSequence();
			}
			if (!(audio.isPlaying)) {
				SelectAudioClip("walk");

			}
		}
		/// <summary>
		/// Stages can chain in one call, so a stage 1 that finds the box clear runs stage 2
		/// straight away.
		/// </summary>
		public virtual void AvoidSequence () {
			isClear8 = onTriggerbox8.boxisClear8;
			if (stage == 0) {
				stage = 1;
				walktimer = 0;
				// Range(1,100) gives 1 to 99, so 49 of 99 values pick +1 and the rest pick -1.
				t = UnityEngine.Random.Range(1,100);
				if (t < 50) {
					t = 1;
				} else {
					t = -1;
				}
			}

			if (stage == 1) {
				if (isClear8) {
					stage = 2;
					walktimer = 0;
				} else {
					// Swings lookatobj by 0.03 * t degrees per call, then faces lookatbox with
					// pitch and roll components zeroed so the body stays upright.
					lookatobj.Rotate(Vector3.up,0.03f * t,Space.World);
					transform.LookAt(lookatbox);
					Quaternion rotation = transform.rotation;
					rotation.x = 0;
					transform.rotation = rotation;
					rotation = transform.rotation;
					rotation.z = 0;
					transform.rotation = rotation;
					walktimer += Time.deltaTime;
					// After 4 seconds without a clear box, the zombie gives up and idles in stage
					// 4.
					if (walktimer > 4.0f) {
						stage = 4;
						walktimer = 0;
					}
				}
			}
			if (stage == 2) {
				if (!(isClear8)) {
					stage = 1;
				} else {
					// Walks toward lookatbox for 4 seconds, falling back to stage 1 if the box
					// becomes blocked.
					movementDirection = lookatbox.position - transform.position;
					movementDirection.y = 0;
					movementDirection = movementDirection.normalized;
					charController.SimpleMove(movementDirection * movementSpeed);
					if (!(audio.isPlaying)) {
						SelectAudioClip("walk");
					}
					walktimer += Time.deltaTime;
					if (walktimer > 4.0f) {
							stage = 3;
							walktimer = 0;
					}
				}
			}
			if (stage == 3) {
					// Turns back toward the player for half a second, then ends avoidance and
					// resets the stuck timer and reference position.
					movementDirection = player.transform.position - transform.position;
					movementDirection.y = 0;
					movementDirection = movementDirection.normalized;
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(movementDirection), rotationSpeed * Time.deltaTime * rotationDamping);
					walktimer += Time.deltaTime;
					if (walktimer > 0.5f) {
						isAvoiding = false;
						walktimer = 0;
						oldPosition = transform.position;
						stage = 0;
						isClear8 = true;
					}
			}
			if (stage == 4) {
				// Drawn once, as the stage starts with walktimer at 0, so the idle lasts 3 to 9 seconds.
				if (walktimer == 0) t = UnityEngine.Random.Range(3,10);
				animation.CrossFade("Z_idle2");
				walktimer += Time.deltaTime;
				if (walktimer > t) {
					walktimer = 0;
					oldPosition = transform.position;
					stage = 3;
				}
			}
		}


		public virtual IEnumerator ApplyDamage(Vector3 info)
		{
			// Only the x component is used as damage; hpoints is truncated to int after
			// subtracting it.
			float damage = info.x;
			float headshot = info.y;
			if ((float)hpoints > 0)
			{
				hpoints = (int)(hpoints - damage);
				
				AudioSource.PlayClipAtPoint(z_hurt, transform.position);
				
				if (!((float)hpoints > 0))
				{
					AudioSource.PlayClipAtPoint(z_death, transform.position);
					
					Transform Dead = (Transform)Instantiate(deadReplacement, transform.position, transform.rotation);
					
					SkinnedMeshRenderer meshrender = (SkinnedMeshRenderer)transform.Find("Mesh1").GetComponent(typeof(SkinnedMeshRenderer));
					meshrender.enabled = false;
					
					// The body vanishes as the corpse appears, then after 0.5 s the zombie is
					// moved to the origin and made visible again while it waits.
					yield return new WaitForSeconds(0.5f);
					
					transform.position = Vector3.zero;
					meshrender.enabled = true;
					
					yield return new WaitForSeconds((float)2);
					
					gameMaster gm = (gameMaster)FindObjectOfType(typeof(gameMaster));
					gm.NewSpawnPoint(typeof(Vector3), Zombnum);
					
					spawnPos = gameMaster.spawnPosition;
					
				// gameMaster signals through the returned position: forward means revive with 100
				// to 149 hp, zero means stay inactive, and anything else revives with 50 to 99 hp.
				// The z offset is Zombnum * 0.3 = 2.4.
				if (spawnPos == Vector3.forward)
					{
						hpoints = UnityEngine.Random.Range(100, 150);
						spawnPos.z = spawnPos.z + Zombnum * 0.3f;
						transform.position = spawnPos;
					}
				
				else if (spawnPos == Vector3.zero)
					{
						canRespawn = false;
					}
					else
					{
						hpoints = UnityEngine.Random.Range(50, 100);
						spawnPos.z = spawnPos.z + Zombnum * 0.3f;
						transform.position = spawnPos;
					}
				}
			}
		}

		public virtual void SelectAudioClip(System.Object type)
		{
			audio.clip = null;
			// Range(1,9) yields 1 to 8, but only 1 to 4 set a clip, so half the rolls leave the
			// clip null and Play has nothing to play.
			if (Equals(type, "walk"))
			{
				t = UnityEngine.Random.Range(1, 9);
				if (t == 1)
				{
					audio.clip = z_walk1;
				}
				
				if (t == 2)
				{
					audio.clip = z_walk2;
				}
				
				if (t == 3)
				{
					audio.clip = z_walk3;
				}
				
				if (t == 4)
				{
					audio.clip = z_walk4;
				}
			}
			else
			{
			// Stops any current sound first and picks one of three attack clips. Any unknown type
			// keeps the clip null.
			if (Equals(type, "attack"))
				{
					audio.Stop();

					t = UnityEngine.Random.Range(1, 4);
					if (t == 1)
					{
						audio.clip = z_attack1;
					}
					
					if (t == 2)
					{
						audio.clip = z_attack2;
					}
					
					if (t == 3)
					{
						audio.clip = z_attack3;
					}
				}
				else
				{
				if (Equals(type, "growl"))
					{
						t = UnityEngine.Random.Range(1, 3);
						if (t == 1)
						{
							audio.clip = z_walk4;
						}
						
						if (t == 2)
						{
							audio.clip = z_growling;
						}
						
					}
				}
			}

			audio.Play();
		}
		
		public virtual void Start()
		{
			// Seeds the global generator with the current second, 0 to 59, which affects every
			// other user of UnityEngine.Random.
			UnityEngine.Random.seed = DateTime.Now.Second;
			hpoints = UnityEngine.Random.Range(50, 100);
			player = GameObject.Find("Player");
			charController = (CharacterController)GetComponent(typeof(CharacterController));
			oldPosition = new Vector3((float)0, (float)0, (float)0);
			canRespawn = true;
		}

		/// <summary>
		/// Walks dst's children and pairs each with the same-named direct child of src. Children
		/// with no match keep their own pose.
		/// </summary>
		public static void CopyTransformsRecurse(Transform src, Transform dst)
		{
			dst.position = src.position;
			dst.rotation = src.rotation;
			Transform child;
			IEnumerator enumerator = dst.GetEnumerator();
			while (enumerator.MoveNext())
			{
				child = (Transform)enumerator.Current;
				Transform curSrc = src.Find(child.name);
				if (curSrc)
				{
					CopyTransformsRecurse(curSrc, child);
				}
			}
		}
	}
