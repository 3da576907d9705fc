/*
 * Drives one chasing enemy that FixedUpdate steers toward the player whenever a raycast from head
 * height reaches it. Depending on distance, the enemy attacks, walks, or only turns toward the
 * player. Walk watches for the enemy being stuck and hands control to AvoidSequence, a staged
 * detour that reads a shared trigger-box flag. The coroutine ApplyDamage lowers hit points and, on
 * death, asks gameMaster for a respawn point or stops the enemy. Several methods share the t,
 * walktimer and stage fields, so each can overwrite values another just set.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class zombieChase6 : MonoBehaviour
{
	public float VisionDistance;

	public float movementSpeed;

	public Transform deadReplacement;

	public Transform lookatobj;

	public Transform lookatbox;

	public onTriggerbox6 boxScript;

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
	/// Sent to gameMaster as this enemy's number, and also sets the respawn z offset (6 * 0.3 =
	/// 1.8).
	/// </summary>
	private int Zombnum = 6;

	private GameObject player;

	private CharacterController charController;

	private Vector3 movementDirection;

	private Vector3 oldPosition;

	private int hpoints;

	private float rotationSpeed = 0.5f;

	private float rotationDamping = 6f;

	private bool isClear6 = true;

	private bool isAvoiding;

	private Vector3 spawnPos;

	private int stage;

	private float walktimer;

	/// <summary>
	/// Shared scratch value: the damage roll, the detour direction, the idle length and the audio
	/// pick all reuse it.
	/// </summary>
	private int t;

	/// <summary>
	/// Cooldown between damage hits, counted down only while the player is within attack range.
	/// </summary>
	private float pause;

	private bool canRespawn;

	public zombieChase6()
	{
		VisionDistance = 99f;
		movementSpeed = 1.5f;
	}

	public virtual void FixedUpdate()
	{
		// Stops all behaviour before Start runs, while dead or respawning (hpoints <= 0), and
		// after gameMaster returns a zero spawn point.
		if (!canRespawn || hpoints <= 0)
		{
			return;
		}
		// Anything that falls below y = -10 is put back at y = 10.
		if (!(transform.position.y >= -10f))
		{
			transform.position = new Vector3(transform.position.x, 10f, transform.position.z);
		}
		Vector3 eyePosition = transform.position;
		eyePosition.y = eyePosition.y + charController.height;
		Vector3 targetPosition = player.transform.position;
		Vector3 toTarget = targetPosition - eyePosition;
		Vector3 direction = toTarget.normalized;
		float distance = Vector3.Distance(transform.position, player.transform.position);
		// Masks the raycast to the single "playerz" layer, so only hits on that layer are
		// considered.
		int layerMask = 1 << (LayerMask.NameToLayer("playerz") & 31);
		movementDirection = Vector3.zero;
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(eyePosition, direction, out hit, VisionDistance, layerMask) && hit.collider.gameObject == player)
		{
			movementDirection = direction;
			movementDirection.y = 0f;
			movementDirection = movementDirection.normalized;
			if (movementDirection != Vector3.zero)
			{
				if (distance < 1.5f)
				{
					if (!audio.isPlaying)
					{
						SelectAudioClip("attack");
					}
					animation.CrossFade("Z_attack2");
					// At most one hit per second: Random.Range(5, 15) on ints excludes 15, so each
					// hit deals 5 to 14.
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
		// Stuck check: if the enemy has moved less than 0.005 units since the last normal step for
		// over a second, the detour starts.
		float moved = Vector3.Distance(transform.position, oldPosition);
		if (moved < 0.005f)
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
			// oldPosition is updated only on normal steps, so the detour cannot clear the stuck
			// check.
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
		isClear6 = onTriggerbox6.boxisClear6;
		// The stage checks are separate ifs, so one call can move through several stages; stage 0
		// passes straight into stage 1.
		if (stage == 0)
		{
			stage = 1;
			walktimer = 0f;
			// Range(1, 100) yields 1 to 99, so the values 1 to 49 give +1 and 50 to 99 give -1.
			t = UnityEngine.Random.Range(1, 100);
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
			if (!isClear6)
			{
				// Turns lookatobj 0.03 degrees per call in the chosen direction to search for a
				// clear path toward lookatbox.
				lookatobj.Rotate(Vector3.up, 0.03f * t);
				transform.LookAt(lookatbox);
				Quaternion rotation = transform.rotation;
				// Zeroes the raw quaternion x and z components, not the Euler angles, to keep the
				// enemy roughly upright.
				rotation.x = 0f;
				transform.rotation = rotation;
				Quaternion levelRotation = transform.rotation;
				levelRotation.z = 0f;
				transform.rotation = levelRotation;
				walktimer += Time.deltaTime;
				// After more than 4 seconds without a clear box, the enemy gives up and idles in
				// stage 4.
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
		if (stage == 2)
		{
			if (!isClear6)
			{
				// A blocked box sends it back to searching in stage 1.
				stage = 1;
				return;
			}
			movementDirection = lookatbox.position - transform.position;
			movementDirection.y = 0f;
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
		// Turns back toward the player for half a second, then ends the detour and restores normal
		// walking.
		if (stage == 3)
		{
			movementDirection = player.transform.position - transform.position;
			movementDirection.y = 0f;
			movementDirection = movementDirection.normalized;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movementDirection, Vector3.up), rotationSpeed * Time.deltaTime * rotationDamping);
			walktimer += Time.deltaTime;
			if (walktimer > 0.5f)
			{
				isAvoiding = false;
				walktimer = 0f;
				oldPosition = transform.position;
				stage = 0;
				isClear6 = true;
			}
		}
		if (stage == 4)
		{
			// Drawn once, as the stage starts with walktimer at 0, so the idle lasts 3 to 9 seconds.
			if (walktimer == 0) t = UnityEngine.Random.Range(3, 10);
			animation.CrossFade("Z_idle2");
			walktimer += Time.deltaTime;
			if (!(walktimer <= (float)t))
			{
				walktimer = 0f;
				oldPosition = transform.position;
				stage = 3;
			}
		}
	}

	public virtual IEnumerator ApplyDamage(Vector3 info)
	{
		// Only the x component carries the damage, and it is truncated when stored in the int hit
		// points.
		float damage = info.x;
		if (!(hpoints <= 0))
		{
			hpoints = (int)(hpoints - damage);
			AudioSource.PlayClipAtPoint(z_hurt, transform.position);
			if (!(hpoints > 0))
			{
				AudioSource.PlayClipAtPoint(z_death, transform.position);
				UnityEngine.Object.Instantiate(deadReplacement, this.transform.position, this.transform.rotation);
				// Looks up the child named "Mesh1" and hides it while the enemy is moved, so the
				// enemy is not seen at the origin.
				SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)this.transform.Find("Mesh1").GetComponent(typeof(SkinnedMeshRenderer));
				skinnedMeshRenderer.enabled = false;
				yield return new WaitForSeconds(0.5f);
				this.transform.position = Vector3.zero;
				skinnedMeshRenderer.enabled = true;
				yield return new WaitForSeconds(2f);
				gameMaster gameMaster = (gameMaster)UnityEngine.Object.FindObjectOfType(typeof(gameMaster));
				gameMaster.NewSpawnPoint((object)typeof(Vector3), Zombnum);
				// NewSpawnPoint writes into the static gameMaster.spawnPosition, which is read
				// right after the call.
				spawnPos = global::gameMaster.spawnPosition;
				// Vector3.forward gives 100 to 149 hit points, zero stops the enemy for good, and
				// any other point gives 50 to 99.
				if (spawnPos == Vector3.forward)
				{
					hpoints = UnityEngine.Random.Range(100, 150);
					spawnPos.z = spawnPos.z + (float)Zombnum * 0.3f;
					this.transform.position = spawnPos;
				}
				else if (spawnPos == Vector3.zero)
				{
					canRespawn = false;
				}
				else
				{
					hpoints = UnityEngine.Random.Range(50, 100);
					spawnPos.z = spawnPos.z + (float)Zombnum * 0.3f;
					this.transform.position = spawnPos;
				}
			}
		}
	}

	public virtual void SelectAudioClip(object type)
	{
		// Walk picks 1 to 8, but only 1 to 4 set a clip, so half the picks leave the clip null
		// when Play runs.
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
		else if (RuntimeServices.EqualityOperator(type, "attack"))
		{
			// Attack sounds cut off any clip already playing.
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
		// Seeds from the current second (0 to 59); the seed is global to Unity's Random.
		UnityEngine.Random.seed = DateTime.Now.Second;
		hpoints = UnityEngine.Random.Range(50, 100);
		player = GameObject.Find("Player");
		charController = (CharacterController)GetComponent(typeof(CharacterController));
		oldPosition = new Vector3(0f, 0f, 0f);
		canRespawn = true;
	}

	public static void CopyTransformsRecurse(Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		// Copies world position and rotation down the hierarchy, matching children by name; a dst
		// child with no same-named src child keeps its own transform.
		foreach (Transform child in dst)
		{
			Transform source = src.Find(child.name);
			if ((bool)source)
			{
				global::zombieChase6.CopyTransformsRecurse(source, child);
			}
		}
	}

	public virtual void Main()
	{
	}
}
