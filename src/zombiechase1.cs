/*
 * Drives one chasing zombie: each physics step it casts a ray toward the object named "Player" on
 * the "playerz" layer and, by distance, attacks, walks or turns toward it. Walk detects being
 * stuck and hands control to AvoidSequence, a staged detour steered by the lookatobj and lookatbox
 * transforms and the static onTriggerbox1.boxisClear1 flag. ApplyDamage lowers hit points and, on
 * death, leaves a dead replacement, then asks gameMaster for a respawn point. Start must run
 * first, since FixedUpdate does nothing until canRespawn is set.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class zombieChase1 : MonoBehaviour
{
	public float VisionDistance;

	public float movementSpeed;

	public Transform deadReplacement;

	public Transform lookatobj;

	public Transform lookatbox;

	public onTriggerbox1 boxScript;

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
	/// Index of this zombie; each respawn position is shifted by Zombnum * 0.3 along z, so zombie 1
	/// lands 0.3 units off the spawn point.
	/// </summary>
	private int Zombnum;

	private GameObject player;

	private CharacterController charController;

	private Vector3 movementDirection;

	private Vector3 oldPosition;

	private int hpoints;

	private float rotationSpeed;

	private float rotationDamping;

	private bool isClear1;

	private bool isAvoiding;

	private Vector3 spawnPos;

	/// <summary>
	/// Avoid state: 0 picks a turn side, 1 turns until clear, 2 walks the detour, 3 faces the
	/// player again, 4 idles.
	/// </summary>
	private int stage;

	private float walktimer;

	/// <summary>
	/// Scratch value shared by damage, turn side, idle length and clip choice, so each use
	/// overwrites the last.
	/// </summary>
	private int t;

	private float pause;

	private bool canRespawn;

	public zombieChase1()
	{
		VisionDistance = 99f;
		movementSpeed = 1.5f;
		Zombnum = 1;
		rotationSpeed = 0.5f;
		rotationDamping = 6f;
		isClear1 = true;
	}

	public virtual void FixedUpdate()
	{
		// Skips the step before Start and while dead, including the respawn wait in ApplyDamage.
		if (!canRespawn || hpoints <= 0)
		{
			return;
		}
		// Lifts anything that fell below y = -10 back up to y = 10.
		if (!(transform.position.y >= -10f))
		{
			Vector3 position = transform.position;
			position.y = 10f;
			transform.position = position;
		}
		Vector3 position2 = transform.position;
		// Casts from one controller height above the zombie's position.
		position2.y += charController.height;
		Vector3 normalized = (player.transform.position - position2).normalized;
		float distance = Vector3.Distance(transform.position, player.transform.position);
		int mask = 1 << LayerMask.NameToLayer("playerz");
		movementDirection = Vector3.zero;
		RaycastHit hitInfo = default(RaycastHit);
		// Sees the player only if the first hit on that layer within VisionDistance is the player
		// object itself.
		if (Physics.Raycast(position2, normalized, out hitInfo, VisionDistance, mask) && hitInfo.collider.gameObject == player)
		{
			movementDirection = normalized;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			if (movementDirection != Vector3.zero)
			{
				// With the default VisionDistance of 99 the bands are: under 1.5 attack in place,
				// under 3 attack while walking, over 96 turn only, else walk.
				if (distance < 1.5f)
				{
					if (!audio.isPlaying)
					{
						SelectAudioClip("attack");
					}
					animation.CrossFade("Z_attack2");
					// One hit per second: Range(5, 15) deals 5 to 14 damage, then pause counts
					// back down from 1.
					if (pause <= 0f)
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
				else if (distance < 3f)
				{
					animation.CrossFade("Z_attack");
					Walk();
				}
				else if (distance > VisionDistance - 3f)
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
			animation.CrossFade("Z_idle2");
			if (!audio.isPlaying)
			{
				SelectAudioClip("growl");
			}
		}
	}

	public virtual void Walk()
	{
		// Stuck test: under 0.005 units moved since oldPosition for more than 1 second starts
		// avoiding.
		float magnitude = (transform.position - oldPosition).magnitude;
		if (magnitude < 0.005f)
		{
			walktimer += Time.deltaTime;
			if (walktimer > 1f)
			{
				isAvoiding = true;
			}
		}
		else if (!isAvoiding) walktimer = 0f;
		if (isAvoiding)
		{
			AvoidSequence();
		}
		else
		{
			// oldPosition is only updated on normal moves, so it marks where the last free step
			// began.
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
		isClear1 = onTriggerbox1.boxisClear1;
		// The stage checks are separate ifs, so one call can pass through several stages.
		if (stage == 0)
		{
			stage = 1;
			walktimer = 0f;
			t = UnityEngine.Random.Range(1, 100);
			// Range(1, 100) yields 1 to 99, so 49 of 99 draws turn with t = 1.
			if (t < 50)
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
			if (!isClear1)
			{
				// Swings lookatobj by 0.03 degrees a step in the chosen direction; the zombie then
				// faces lookatbox.
				lookatobj.Rotate(Vector3.up, 0.03f * (float)t);
				transform.LookAt(lookatbox);
				// Zeroing the x and z parts keeps the facing roughly on the horizontal plane.
				Quaternion rotation = transform.rotation;
				rotation.x = 0f;
				transform.rotation = rotation;
				Quaternion rotation2 = transform.rotation;
				rotation2.z = 0f;
				transform.rotation = rotation2;
				walktimer += Time.deltaTime;
				if (walktimer > 4f)
				{
					stage = 4;
					walktimer = 0f;
				}
			}
			else
			{
				stage = 2;
				walktimer = 0f;
			}
		}
		// A blocked box during the detour sends it back to turning.
		if (stage == 2)
		{
			if (!isClear1)
			{
				stage = 1;
				return;
			}
			movementDirection = lookatbox.position - transform.position;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			charController.SimpleMove(movementDirection * movementSpeed);
			if (!audio.isPlaying)
			{
				SelectAudioClip("walk");
			}
			walktimer += Time.deltaTime;
			if (walktimer > 4f)
			{
				stage = 3;
				walktimer = 0f;
			}
		}
		if (stage == 3)
		{
			movementDirection = player.transform.position - transform.position;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movementDirection, Vector3.up), rotationSpeed * Time.deltaTime * rotationDamping);
			walktimer += Time.deltaTime;
			// After half a second of turning toward the player the avoid ends and stuck timing
			// restarts from here.
			if (walktimer > 0.5f)
			{
				isAvoiding = false;
				walktimer = 0f;
				oldPosition = transform.position;
				stage = 0;
				isClear1 = true;
			}
		}
		if (stage == 4)
		{
			// Drawn once, as the stage starts with walktimer at 0, so the idle lasts 3 to 9 seconds.
			if (walktimer == 0) t = UnityEngine.Random.Range(3, 10);
			animation.CrossFade("Z_idle2");
			walktimer += Time.deltaTime;
			if (walktimer > (float)t)
			{
				walktimer = 0f;
				oldPosition = transform.position;
				stage = 3;
			}
		}
	}

	public virtual IEnumerator ApplyDamage(Vector3 info)
	{
		float damage = info.x;
		float headshot = info.y;
		// Hits on a dead zombie are ignored.
		if ((float)hpoints > (float)0)
		{
			hpoints = (int)((float)hpoints - damage);
			AudioSource.PlayClipAtPoint(z_hurt, transform.position);
			if ((float)hpoints <= (float)0)
			{
				AudioSource.PlayClipAtPoint(z_death, transform.position);
				// The corpse takes the zombie's pose while this object hides its "Mesh1" renderer.
				Transform dead = (Transform)UnityEngine.Object.Instantiate(deadReplacement, transform.position, transform.rotation);
				SkinnedMeshRenderer meshrender = (SkinnedMeshRenderer)transform.Find("Mesh1").GetComponent(typeof(SkinnedMeshRenderer));
				meshrender.enabled = false;
				// Between waits the zombie is parked at the origin with its mesh shown again.
				yield return new WaitForSeconds(0.5f);
				transform.position = new Vector3((float)0, (float)0, (float)0);
				meshrender.enabled = true;
				yield return new WaitForSeconds((float)1);
				// gameMaster writes the chosen point to its static spawnPosition, read next.
				gameMaster _gameMaster = (gameMaster)UnityEngine.Object.FindObjectOfType(typeof(gameMaster));
				_gameMaster.NewSpawnPoint(typeof(Vector3), Zombnum);
				spawnPos = gameMaster.spawnPosition;
				// A zero vector marks that no spawn point is left.
				if (spawnPos == Vector3.forward)
				{
					// This match gives tougher respawns, 100 to 149 points instead of 50 to 99.
					hpoints = UnityEngine.Random.Range(100, 150);
					spawnPos.z += (float)Zombnum * 0.3f;
					transform.position = spawnPos;
				}
				else if (spawnPos == Vector3.zero)
				{
					// With no respawn, FixedUpdate stays idle for good.
					canRespawn = false;
				}
				else
				{
					hpoints = UnityEngine.Random.Range(50, 100);
					spawnPos.z += (float)Zombnum * 0.3f;
					transform.position = spawnPos;
				}
			}
		}
	}

	public virtual void SelectAudioClip(object type)
	{
		audio.clip = null;
		if (RuntimeServices.EqualityOperator(type, "walk"))
		{
			// Range(1, 9) gives 1 to 8; draws 5 to 8 leave the clip cleared, so only half the
			// picks set a walk sound.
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
		else if (RuntimeServices.EqualityOperator(type, "attack"))
		{
			audio.Stop();
			// Range(1, 4) gives 1 to 3, so every draw sets an attack clip.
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
		else if (RuntimeServices.EqualityOperator(type, "growl"))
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
		audio.Play();
	}

	public virtual void Start()
	{
		// Seeding with the current second gives only 60 possible random sequences.
		UnityEngine.Random.seed = DateTime.Now.Second;
		hpoints = UnityEngine.Random.Range(50, 100);
		player = GameObject.Find("Player");
		charController = (CharacterController)GetComponent(typeof(CharacterController));
		oldPosition = new Vector3((float)0, (float)0, (float)0);
		canRespawn = true;
	}

	/// <summary>
	/// Copies world position and rotation from src to dst, then recurses into each dst child whose
	/// name is found under src; unmatched children keep their pose.
	/// </summary>
	public static void CopyTransformsRecurse(Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst)
		{
			Transform srcChild = src.Find(child.name);
			if (srcChild)
			{
				CopyTransformsRecurse(srcChild, child);
			}
		}
	}

	public virtual void Main()
	{
	}
}
