/*
 * Drives an enemy that chases the object named "Player" by line of sight, attacks it up close and
 * respawns after dying. Each physics step casts a ray from head height toward the player and picks
 * turning, walking or melee by distance. Walk hands control to AvoidSequence once the body stops
 * moving; AvoidSequence is a staged state machine that steers by the lookatbox transform while the
 * static onTriggerbox2.boxisClear2 flag reports the way blocked. ApplyDamage is a coroutine that
 * hides the body on death and asks gameMaster for a new spawn point. The shared field t holds
 * whichever random draw was made last.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;

[System.Serializable]
public class zombieChase2 : MonoBehaviour
{
	/// <summary>
	/// Length of the sight ray; within 3 units of this range the zombie only turns toward the
	/// player.
	/// </summary>
	public float VisionDistance = 99;
	public float movementSpeed = 1.5f;
	public Transform deadReplacement;
	public Transform lookatobj;
	public Transform lookatbox;
	public onTriggerbox2 boxScript;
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
	/// Passed to NewSpawnPoint and used to shift each spawn along z by Zombnum * 0.3, so 0.6 here.
	/// </summary>
	private int Zombnum = 2;
	private GameObject player;
	private CharacterController charController;
	private Vector3 movementDirection;
	private Vector3 oldPosition;
	private int hpoints;
	private float rotationSpeed = 0.5f;
	private float rotationDamping = 6.0f;
	private bool isClear2 = true;
	private bool isAvoiding;
	private Vector3 spawnPos;
	/// <summary>
	/// AvoidSequence state: 0 starts, 1 sweeps for an opening, 2 walks through it, 3 turns back to
	/// the player, 4 idles.
	/// </summary>
	private int stage;
	private float walktimer;
	private int t;
	/// <summary>
	/// Seconds left before the next melee hit can land.
	/// </summary>
	private float pause;
	private bool canRespawn;
	/// <summary>
	/// Runs only while alive and canRespawn is true; ApplyDamage clears it when the spawn point
	/// comes back as Vector3.zero, which freezes this zombie for good.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (!canRespawn || hpoints <= 0)
		{
			return;
		}
		// A body that falls below -10 is put back at height 10, keeping its x and z.
		if (transform.position.y < -10)
		{
			Vector3 position = transform.position;
			position.y = 10;
			transform.position = position;
		}
		Vector3 origin;
		Vector3 vector;
		float single;
		LayerMask layerMask;
		RaycastHit raycastHit;
		origin = transform.position;
		// Raised by the controller height so the ray starts near the head.
		origin.y = (origin.y + charController.height);
		vector = player.transform.position - origin;
		vector = vector.normalized;
		single = Vector3.Distance(transform.position, player.transform.position);
		// The ray sees only the "playerz" layer, and the hit must also be the player object
		// itself.
		layerMask = 1 << LayerMask.NameToLayer("playerz");
		movementDirection = Vector3.zero;
		if (Physics.Raycast(origin, vector, out raycastHit, VisionDistance, layerMask) && raycastHit.collider.gameObject == player)
		{
			movementDirection = vector;
			movementDirection.y = (0);
			movementDirection = movementDirection.normalized;
			if (movementDirection != Vector3.zero)
			{
				// Distance is measured from the feet: under 1.5 is melee, 1.5 to 3 walks with the
				// attack animation, from VisionDistance - 3 on (96 by default) it only turns, and
				// anything else walks.
				if (single >= 1.5f)
				{
					if (single < 3)
					{
						animation.CrossFade("Z_attack");
						Walk();
					}
					else
					{
						if (single > VisionDistance - 3)
						{
							transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movementDirection, Vector3.up), rotationSpeed * Time.deltaTime * rotationDamping);
							animation.CrossFade("Z_idle2");
						}
						else
						{
							animation.CrossFade("Z_walk1");
							Walk();
						}
					}
				}
				else
				{
					if (!audio.isPlaying)
					{
						SelectAudioClip("attack");
					}
					animation.CrossFade("Z_attack2");
					// Deals 5 to 14 damage about once a second, because pause is reset to 1 and
					// counts down by each step's deltaTime.
					if (pause <= 0)
					{
						pause = 1f;
						t = UnityEngine.Random.Range(5, 15);
						player.SendMessage("PlayerDamage", t);
					}
					else
					{
						pause -= Time.deltaTime;
					}
				}
			}
		}
		else
		{
			animation.CrossFade("Z_idle2");
			if (!audio.isPlaying)
			{
				SelectAudioClip("growl");
			}
		}
	}

	public virtual void Walk()
	{
		float dist;
		dist = Vector3.Distance(transform.position, oldPosition);
		// Moving under 0.005 units per call counts as stuck; after more than 1 second stuck in a
		// row the zombie switches to AvoidSequence.
		if (dist < 0.005f)
		{
			walktimer = walktimer + Time.deltaTime;
			if (walktimer > 1)
			{
				isAvoiding = true;
			}
		}
		else if (!isAvoiding) walktimer = 0;
		if (isAvoiding)
		{
			AvoidSequence();
		}
		else
		{
			// Stored before moving, so the next call measures this call's displacement.
			oldPosition = transform.position;
			transform.rotation = Quaternion.LookRotation(movementDirection, Vector3.up);
			charController.SimpleMove(movementDirection * movementSpeed);
		}
		if (!audio.isPlaying)
		{
			SelectAudioClip("walk");
		}
	}

	public virtual void AvoidSequence()
	{
		// The flag is static, so it is shared by every zombie reading it.
		isClear2 = onTriggerbox2.boxisClear2;
		if (stage == 0)
		{
			stage = 1;
			walktimer = 0;
			// Range gives 1 to 99, so 29 of 99 draws turn with t = 1 and the rest with t = -1.
			t = UnityEngine.Random.Range(1, 100);
			if (t < 30)
			{
				t = 1;
			}
			else
			{
				t = -1;
			}
		}
		if (stage == 1)
		{
			if (!isClear2)
			{
				// Sweeps lookatobj about the world up axis by 0.03 degrees per step in the chosen
				// direction, then faces lookatbox with the quaternion's x and z cleared to remove
				// tilt.
				lookatobj.Rotate(Vector3.up, 0.03f * t, Space.World);
				transform.LookAt(lookatbox);
				Quaternion rotation = transform.rotation;
				rotation.x = 0;
				transform.rotation = rotation;
				rotation = transform.rotation;
				rotation.z = 0;
				transform.rotation = rotation;
				walktimer = walktimer + Time.deltaTime;
				// Still blocked after 4 seconds of sweeping, it gives up and idles in stage 4.
				if (walktimer > 4)
				{
					stage = 4;
					walktimer = 0;
				}
			}
			else
			{
				stage = 2;
				walktimer = 0;
			}
		}
		if (stage == 2)
		{
			// A blocked path during the walk sends it back to sweeping.
			if (!isClear2)
			{
				stage = 1;
				return;
			}
			movementDirection = lookatbox.position - transform.position;
			movementDirection.y = (0);
			movementDirection = movementDirection.normalized;
			charController.SimpleMove(movementDirection * movementSpeed);
			if (!audio.isPlaying)
			{
				SelectAudioClip("walk");
			}
			walktimer = walktimer + Time.deltaTime;
			if (walktimer > 4)
			{
				stage = 3;
				walktimer = 0;
			}
		}
		if (stage == 3)
		{
			// Turns toward the player for half a second, then clears all avoidance state so Walk
			// resumes the normal chase.
			movementDirection = player.transform.position - transform.position;
			movementDirection.y = (0);
			movementDirection = movementDirection.normalized;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movementDirection, Vector3.up), rotationSpeed * Time.deltaTime * rotationDamping);
			walktimer = walktimer + Time.deltaTime;
			if (walktimer > 0.5f)
			{
				isAvoiding = false;
				walktimer = 0;
				oldPosition = transform.position;
				stage = 0;
				isClear2 = true;
			}
		}
		if (stage == 4)
		{
			// Drawn once, as the stage starts with walktimer at 0, so the idle lasts 3 to 9 seconds.
			if (walktimer == 0) t = UnityEngine.Random.Range(3, 10);
			animation.CrossFade("Z_idle2");
			walktimer = walktimer + Time.deltaTime;
			if (walktimer > t)
			{
				walktimer = 0;
				// Resetting oldPosition keeps the idle time from counting as a stuck step in Walk.
				oldPosition = transform.position;
				stage = 3;
			}
		}
	}

	/// <summary>
	/// info.x carries the damage; the result is truncated to int, so 80 - 30.5 leaves 49.
	/// </summary>
	public virtual IEnumerator ApplyDamage(Vector3 info)
	{
		float damage;
		float headshot;
		damage = info.x;
		headshot = info.y;
		if (hpoints > 0)
		{
			hpoints = (int)(hpoints - damage);
			AudioSource.PlayClipAtPoint(z_hurt, transform.position);
			if (hpoints <= 0)
			{
				AudioSource.PlayClipAtPoint(z_death, transform.position);
				// A corpse copy is left in place while this body is hidden, parked at the origin
				// after 0.5 s, and moved to a new spawn point 2 s later.
				Transform dead = (Transform)Instantiate(deadReplacement, transform.position, transform.rotation);
				SkinnedMeshRenderer meshrender = transform.Find("Mesh1").GetComponent<SkinnedMeshRenderer>();
				meshrender.enabled = false;
				yield return new WaitForSeconds(0.5f);
				transform.position = Vector3.zero;
				meshrender.enabled = true;
				yield return new WaitForSeconds(2);
				gameMaster other = (gameMaster)FindObjectOfType(typeof(gameMaster));
				other.NewSpawnPoint(typeof(Vector3), Zombnum);
				spawnPos = gameMaster.spawnPosition;
				// gameMaster.spawnPosition equal to Vector3.forward gives 100 to 149 hit points
				// and places the body at (0, 0, 1.6); zero stops respawning; any other point gives
				// 50 to 99.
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
		// Cleared first, so any draw without a matching clip plays nothing: walk draws 1 to 8, so
		// about half of its calls stay silent.
		audio.clip = null;
		if (RuntimeServices.EqualityOperator(type, "walk"))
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
			if (RuntimeServices.EqualityOperator(type, "attack"))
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
				if (RuntimeServices.EqualityOperator(type, "growl"))
				{
					// Picks z_walk4 or z_growling with even odds.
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
		// Reseeds Unity's global generator with the current second, 0 to 59.
		UnityEngine.Random.seed = System.DateTime.Now.Second;
		hpoints = UnityEngine.Random.Range(50, 100);
		player = GameObject.Find("Player");
		charController = GetComponent<CharacterController>();
		oldPosition = new Vector3(0, 0, 0);
		canRespawn = true;
	}

	/// <summary>
	/// Copies world position and rotation from src to dst, then recurses into each child of dst
	/// that has a same-named direct child in src; unmatched children keep their own pose.
	/// </summary>
	public static void CopyTransformsRecurse(Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst)
		{
			Transform curSrc = src.Find(child.name);
			if (curSrc)
			{
				CopyTransformsRecurse(curSrc, child);
			}
		}
	}

}
