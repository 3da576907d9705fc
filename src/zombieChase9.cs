/*
 * Drives one zombie with a character controller. Each physics step it casts a ray toward the
 * player, then chooses attack, approach, idle or turning by distance. Walk notices when the zombie
 * stops moving and hands control to AvoidSequence, which steers around an obstacle using a trigger
 * box's shared clear flag. ApplyDamage runs as a coroutine: on death it leaves a corpse and asks
 * the gameMaster for a new spawn point. The field t is a scratch value that the damage roll, avoid
 * direction, idle length and clip choice all reuse.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;

[System.Serializable]
public class zombieChase9 : MonoBehaviour
{
	public float VisionDistance = 99;
	public float movementSpeed = 1.5f;
	public Transform deadReplacement;
	public Transform lookatobj;
	public Transform lookatbox;
	public onTriggerbox9 boxScript;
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

	/// <summary>
	/// Used to ask the gameMaster for a spawn point, and to stagger spawns along z by 0.3 units per
	/// number (9 gives 2.7).
	/// </summary>
	private int Zombnum = 9;
	private GameObject player;
	private CharacterController charController;
	private Vector3 movementDirection;
	private Vector3 oldPosition;
	private int hpoints;
	private float rotationSpeed = 0.5f;
	private float rotationDamping = 6.0f;
	private bool isClear9 = true;
	private bool isAvoiding;
	private Vector3 spawnPos;
	private int stage;
	private float walktimer;
	private int t;
	private float pause;
	private bool canRespawn;

	public virtual void FixedUpdate() 
	{
		// Stops all behaviour while dead or after respawning has been refused, so the zombie does
		// nothing during ApplyDamage's waits.
		if (!canRespawn || hpoints <= 0) {
			return;
		}
		// A zombie that has dropped below y = -10 is put back at y = 10, keeping its x and z.
		if (transform.position.y < -10) {
			var y = 10;
			var _y = transform.position;
			_y.y = y;
			transform.position = _y;
		}
		// The ray starts one controller height above the pivot. The player counts as seen only
		// when the first hit on the "playerz" layer is the player object itself.
		var playerPos = transform.position;
		playerPos.y += charController.height;
		var playerDir = player.transform.position - playerPos;
		playerDir = playerDir.normalized;
		var dist = Vector3.Distance(transform.position, player.transform.position);
		int layerMask = 1 << LayerMask.NameToLayer("playerz");
		movementDirection = Vector3.zero;
		RaycastHit hit = default(RaycastHit);
		var canSeePlayer = Physics.Raycast(playerPos, playerDir, out hit, VisionDistance, layerMask) && hit.collider.gameObject == player;
		if (canSeePlayer) {
			movementDirection = playerDir;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			if (movementDirection != Vector3.zero) {
				// With the default VisionDistance of 99, the bands are: under 1.5 attack in place,
				// 1.5 to 3 attack while walking, above 96 turn and idle, anything else walk.
				if (!(dist >= 1.5f)) {
					if (!audio.isPlaying) SelectAudioClip("attack");
					animation.CrossFade("Z_attack2");
					// pause throttles damage to about one hit per second of contact. Range(5, 15)
					// on ints gives 5 to 14 damage.
					if (pause <= 0) {
						pause = 1.0f;
						t = UnityEngine.Random.Range(5, 15);
						player.SendMessage("PlayerDamage", t);
					} else {
						pause -= Time.deltaTime;
					}
				} else if (!(dist >= 3)) {
					animation.CrossFade("Z_attack");
					Walk();
				} else if (!(dist <= VisionDistance - 3)) {
					transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movementDirection, Vector3.up), rotationSpeed * Time.deltaTime * rotationDamping);
					animation.CrossFade("Z_idle2");
				} else {
					animation.CrossFade("Z_walk1");
					Walk();
				}
			}
		} else {
			animation.CrossFade("Z_idle2");
			if (!audio.isPlaying) SelectAudioClip("growl");
		}
	}

	public virtual void Walk() 
	{
		var travelDist = Vector3.Distance(transform.position, oldPosition);
		// Less than 0.005 units moved since the last normal step counts as stuck; after more than
		// a second of stuck frames in a row the avoid sequence takes over.
		if (travelDist < 0.005f) {
			walktimer += Time.deltaTime;
			if (walktimer > 1.0f) {
				isAvoiding = true;
			}
		} else if (!isAvoiding) walktimer = 0;
		if (isAvoiding) {
			AvoidSequence();
		} else {
			oldPosition = transform.position;
			transform.rotation = Quaternion.LookRotation(movementDirection, Vector3.up);
			charController.SimpleMove(movementDirection * movementSpeed);
		}
		if (!audio.isPlaying) SelectAudioClip("walk");
	}

	/// <summary>
	/// Runs as a state machine in stage. Stage 0 picks the turn sign, stage 1 sweeps while blocked,
	/// stage 2 walks toward the box, stage 3 turns back to the player, and stage 4 idles. The
	/// checks are not chained with else, so a stage set here can also run in the same call.
	/// </summary>
	public virtual void AvoidSequence() 
	{
		// boxisClear9 is read as a static, so every instance sees the same box state.
		isClear9 = onTriggerbox9.boxisClear9;
		if (stage == 0) {
			stage = 1;
			walktimer = 0;
			// Range(1, 100) yields 1 to 99, so 49 values give +1 and 50 give -1.
			t = UnityEngine.Random.Range(1, 100);
			if (t < 50) {
				t = 1;
			} else {
				t = -1;
			}
		}
		if (stage == 1) {
			if (!isClear9) {
				// Swings lookatobj by 0.03 degrees per call in the chosen direction. The zombie
				// then faces lookatbox with only its yaw kept.
				lookatobj.Rotate(Vector3.up, 0.03f * t, Space.World);
				transform.LookAt(lookatbox);
				var _x = transform.rotation;
				_x.x = 0;
				transform.rotation = _x;
				var _z = transform.rotation;
				_z.z = 0;
				transform.rotation = _z;
				walktimer += Time.deltaTime;
				// Four seconds blocked without the box clearing leads to an idle pause in stage 4.
				if (walktimer > 4.0f) {
					stage = 4;
					walktimer = 0;
				}
			} else {
				stage = 2;
				walktimer = 0;
			}
		}
		if (stage == 2) {
			if (!isClear9) {
				stage = 1;
				return;
			}
			movementDirection = lookatbox.position - transform.position;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			charController.SimpleMove(movementDirection * movementSpeed);
			if (!audio.isPlaying) SelectAudioClip("walk");
			walktimer += Time.deltaTime;
			if (walktimer > 4.0f) {
				stage = 3;
				walktimer = 0;
			}
		}
		if (stage == 3) {
			movementDirection = player.transform.position - transform.position;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movementDirection, Vector3.up), rotationSpeed * Time.deltaTime * rotationDamping);
			walktimer += Time.deltaTime;
			// After half a second of turning, the zombie resets oldPosition so Walk does not count
			// it as stuck straight away.
			if (walktimer > 0.5f) {
				isAvoiding = false;
				walktimer = 0;
				oldPosition = transform.position;
				stage = 0;
				isClear9 = true;
			}
		}
		if (stage == 4) {
			// Drawn once, as the stage starts with walktimer at 0, so the idle lasts 3 to 9 seconds.
			if (walktimer == 0) t = UnityEngine.Random.Range(3, 10);
			animation.CrossFade("Z_idle2");
			walktimer += Time.deltaTime;
			if (walktimer > t) {
				walktimer = 0;
				oldPosition = transform.position;
				stage = 3;
			}
		}
	}

	/// <summary>
	/// info.x is the damage, and the hit points are truncated to an int after subtracting it.
	/// </summary>
	public virtual IEnumerator ApplyDamage(Vector3 info) {
		var damage = info.x;
		var headshot = info.y;
		if (hpoints > 0) {
			hpoints = (int)(hpoints - damage);
			AudioSource.PlayClipAtPoint(z_hurt, transform.position);
			if (hpoints <= 0) {
				AudioSource.PlayClipAtPoint(z_death, transform.position);
				var dead = (Transform)Instantiate(deadReplacement, transform.position, transform.rotation);
				SkinnedMeshRenderer meshrender = (SkinnedMeshRenderer)transform.Find("Mesh1").GetComponent(typeof(SkinnedMeshRenderer));
				meshrender.enabled = false;
				yield return new WaitForSeconds(0.5f);
				// The live zombie is parked at the origin, where FixedUpdate ignores it because
				// hpoints is not positive.
				transform.position = Vector3.zero;
				meshrender.enabled = true;
				yield return new WaitForSeconds(2);
				gameMaster master = (gameMaster)FindObjectOfType(typeof(gameMaster));
				master.NewSpawnPoint(typeof(Vector3), Zombnum);
				spawnPos = gameMaster.spawnPosition;
				// Vector3.forward gives a tougher respawn with 100 to 149 HP. Vector3.zero ends
				// respawning. Any other point gives 50 to 99 HP.
				if (spawnPos == Vector3.forward) {
					hpoints = UnityEngine.Random.Range(100, 150);
					spawnPos.z = spawnPos.z + Zombnum * 0.3f;
					transform.position = spawnPos;
				}
				else if (spawnPos == Vector3.zero) {
					canRespawn = false;
				} else {
					hpoints = UnityEngine.Random.Range(50, 100);
					spawnPos.z = spawnPos.z + Zombnum * 0.3f;
					transform.position = spawnPos;
				}
			}
		}
	}

	/// <summary>
	/// type is compared at runtime against the strings "walk", "attack" and "growl". The clip is
	/// cleared first, so a roll that matches no case plays with no clip.
	/// </summary>
	public virtual void SelectAudioClip(object type) 
	{
		audio.clip = null;
		if (RuntimeServices.EqualityOperator(type, "walk")) {
			// Range(1, 9) gives 1 to 8, and only 1 to 4 choose a clip.
			t = UnityEngine.Random.Range(1, 9);
			if (t == 1) {
				audio.clip = z_walk1;
			} 
			if (t == 2) {
				audio.clip = z_walk2;
			} 
			if (t == 3) {
				audio.clip = z_walk3;
			} 
			if (t == 4) {
				audio.clip = z_walk4;
			}
		} else if (RuntimeServices.EqualityOperator(type, "attack")) {
			audio.Stop();
			t = UnityEngine.Random.Range(1, 4);
			if (t == 1) {
				audio.clip = z_attack1;
			} 
			if (t == 2) {
				audio.clip = z_attack2;
			} 
			if (t == 3) {
				audio.clip = z_attack3;
			}
		} else if (RuntimeServices.EqualityOperator(type, "growl")) {
			t = UnityEngine.Random.Range(1, 3);
			if (t == 1) {
				audio.clip = z_walk4;
			} 
			if (t == 2) {
				audio.clip = z_growling;
			}
		}
		audio.Play();
	}

	public virtual void Start() 
	{
		// The seed comes from the current second, so it falls between 0 and 59.
		UnityEngine.Random.seed = DateTime.Now.Second;
		hpoints = UnityEngine.Random.Range(50, 100);
		player = GameObject.Find("Player");
		charController = (CharacterController)GetComponent(typeof(CharacterController));
		oldPosition = new Vector3(0, 0, 0);
		canRespawn = true;
	}

	/// <summary>
	/// Copies world position and rotation, then recurses into each child of dst. Each child is
	/// paired with the same-named direct child of src, and children with no match are left as they
	/// are.
	/// </summary>
	public static void CopyTransformsRecurse(Transform src, Transform dst) 
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst) {
			Transform curChild = child;
			Transform curSrc = src.Find(curChild.name);
			if (curSrc) {
				CopyTransformsRecurse(curSrc, curChild);
			}
		}
	}
}
