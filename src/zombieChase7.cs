/*
 * Drives one chasing enemy with a CharacterController that runs each physics step, sees the player
 * by raycast and picks attack, walk or idle by distance. When it moves less than a small step for
 * over a second, Walk hands control to AvoidSequence, a staged routine that steers around the
 * obstacle using a rotating pivot and a trigger box, then turns back to the player. ApplyDamage
 * runs as a coroutine: it swaps in a corpse, then asks a gameMaster for a spawn point to revive or
 * retire the enemy. Start must run first, since it sets the player, controller, health and the
 * canRespawn flag that gates FixedUpdate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class zombieChase7 : MonoBehaviour
{
	public float VisionDistance = 99f;
	public float movementSpeed = 1.5f;
	public Transform deadReplacement;
	public Transform lookatobj;
	public Transform lookatbox;
	public onTriggerbox7 boxScript;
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
	/// Identifier passed to gameMaster when asking for a spawn point; it also offsets the spawn z
	/// by 7 * 0.3 = 2.1 so enemies sharing a point don't overlap.
	/// </summary>
	private int Zombnum = 7;
	private GameObject player;
	private CharacterController charController;
	private Vector3 movementDirection;
	private Vector3 oldPosition;
	private int hpoints;
	private float rotationSpeed = 0.5f;
	private float rotationDamping = 6f;
	private bool isClear7 = true;
	private bool isAvoiding;
	private Vector3 spawnPos;
	private int stage;
	private float walktimer;
	/// <summary>
	/// Scratch value reused for damage rolls, avoid direction (+1 or -1) and clip picks, so its
	/// meaning depends on the caller.
	/// </summary>
	private int t;
	/// <summary>
	/// Seconds left before the next melee hit may land.
	/// </summary>
	private float pause;
	private bool canRespawn;

	public virtual void FixedUpdate()
	{
		// Nothing runs before Start sets canRespawn, while dead, or after the gameMaster returns
		// no spawn point.
		if ( !canRespawn || hpoints <= 0 )
		{
			return;
		}
		// An enemy that has fallen through the world is lifted to y = 10 instead of being lost.
		if ( transform.position.y < -10 )
		{
			int num = 10;
			Vector3 position = transform.position;
			position.y = (float)num;
			transform.position = position;
		}
		// The ray starts one controller height above the pivot and aims at the player, so low
		// obstacles are looked over.
		Vector3 rhs = transform.position;
		rhs.y += charController.height;
		Vector3 vector = player.transform.position - rhs;
		vector = vector.normalized;
		float num2 = Vector3.Distance( transform.position, player.transform.position );
		int value = 1 << LayerMask.NameToLayer( "playerz" );
		movementDirection = Vector3.zero;
		RaycastHit raycastHit = default(RaycastHit);
		// The mask limits hits to the "playerz" layer, and the player counts as seen only if the
		// first hit is the player object itself.
		if ( Physics.Raycast( rhs, vector, out raycastHit, VisionDistance, value ) && raycastHit.collider.gameObject == player )
		{
			movementDirection = vector;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			if ( movementDirection != Vector3.zero )
			{
				// Distance bands: under 1.5 attack in place, under 3 attack while walking, beyond
				// VisionDistance - 3 (96 by default) turn in place, otherwise walk. At 2 units,
				// Z_attack plays and Walk moves it.
				if ( num2 < 1.5f )
				{
					if ( !GetComponent<AudioSource>().isPlaying )
					{
						SelectAudioClip( "attack" );
					}
					GetComponent<Animation>().CrossFade( "Z_attack2" );
					// Damage of 5 to 14 lands at most once per second; between hits the timer
					// counts down by the step time.
					if ( pause <= 0f )
					{
						pause = 1f;
						t = UnityEngine.Random.Range( 5, 15 );
						player.SendMessage( "PlayerDamage", t );
						return;
					}
					pause -= Time.deltaTime;
					return;
				}
				else if ( num2 < 3f )
				{
					GetComponent<Animation>().CrossFade( "Z_attack" );
					Walk();
					return;
				}
				else if ( num2 > VisionDistance - 3f )
				{
					transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation( movementDirection, Vector3.up ), rotationSpeed * Time.deltaTime * rotationDamping );
					GetComponent<Animation>().CrossFade( "Z_idle2" );
					return;
				}
				else
				{
					GetComponent<Animation>().CrossFade( "Z_walk1" );
					Walk();
					return;
				}
			}
		}
		else
		{
			GetComponent<Animation>().CrossFade( "Z_idle2" );
			if ( !GetComponent<AudioSource>().isPlaying )
			{
				SelectAudioClip( "growl" );
				return;
			}
		}
	}

	/// <summary>
	/// Stuck check: each call compares the position with the one saved last call; under 0.005 units
	/// of travel adds to walktimer, and more than one second of that switches to avoiding until
	/// AvoidSequence clears isAvoiding.
	/// </summary>
	public virtual void Walk()
	{
		float num = Vector3.Distance( transform.position, oldPosition );
		if ( num < 0.005f )
		{
			walktimer += Time.deltaTime;
			if ( walktimer > 1f )
			{
				isAvoiding = true;
			}
		}
		else if ( !isAvoiding ) walktimer = 0f;
		if ( isAvoiding )
		{
			AvoidSequence();
		}
		else
		{
			// Saved before moving so the next call measures this step's travel.
			oldPosition = transform.position;
			transform.rotation = Quaternion.LookRotation( movementDirection, Vector3.up );
			charController.SimpleMove( movementDirection * movementSpeed );
		}
		if ( !GetComponent<AudioSource>().isPlaying )
		{
			SelectAudioClip( "walk" );
		}
	}

	/// <summary>
	/// State machine driven once per Walk call; because each stage is a separate if, a stage change
	/// can run the next stage in the same call (stage 0 always falls into stage 1).
	/// </summary>
	public virtual void AvoidSequence()
	{
		// Read from a static field on onTriggerbox7, so the value is shared rather than per
		// instance.
		isClear7 = onTriggerbox7.boxisClear7;
		if ( stage == 0 )
		{
			stage = 1;
			walktimer = 0f;
			// 1 to 49 out of 1 to 99 gives +1, the rest -1: the side the pivot turns toward for
			// this whole attempt.
			t = UnityEngine.Random.Range( 1, 100 );
			if ( t < 50 )
			{
				t = 1;
			}
			else
			{
				t = -1;
			}
		}
		if ( stage == 1 )
		{
			if ( !isClear7 )
			{
				// Turning the lookatobj pivot sweeps lookatbox around, and the body faces it; x
				// and z of the rotation are then zeroed to keep the body from tipping toward the
				// box.
				lookatobj.Rotate( Vector3.up, 0.03f * t, Space.World );
				transform.LookAt( lookatbox );
				int num = 0;
				Quaternion rotation = transform.rotation;
				rotation.x = num;
				transform.rotation = rotation;
				int num2 = 0;
				Quaternion rotation2 = transform.rotation;
				rotation2.z = num2;
				transform.rotation = rotation2;
				walktimer += Time.deltaTime;
				// After 4 seconds without a clear box the enemy gives up and idles in stage 4.
				if ( walktimer > 4f )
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
		if ( stage == 2 )
		{
			if ( !isClear7 )
			{
				stage = 1;
				return;
			}
			// Walks toward the clear box for up to 4 seconds, dropping back to searching if it
			// becomes blocked.
			movementDirection = lookatbox.position - transform.position;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			charController.SimpleMove( movementDirection * movementSpeed );
			if ( !GetComponent<AudioSource>().isPlaying )
			{
				SelectAudioClip( "walk" );
			}
			walktimer += Time.deltaTime;
			if ( walktimer > 4f )
			{
				stage = 3;
				walktimer = 0f;
			}
		}
		// Half a second of turning back toward the player, then every avoid field is reset so
		// normal chasing resumes from the current position.
		if ( stage == 3 )
		{
			movementDirection = player.transform.position - transform.position;
			movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
			transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation( movementDirection, Vector3.up ), rotationSpeed * Time.deltaTime * rotationDamping );
			walktimer += Time.deltaTime;
			if ( walktimer > 0.5f )
			{
				isAvoiding = false;
				walktimer = 0f;
				oldPosition = transform.position;
				stage = 0;
				isClear7 = true;
			}
		}
		if ( stage == 4 )
		{
			// Drawn once, as the stage starts with walktimer at 0, so the idle lasts 3 to 9 seconds.
			if ( walktimer == 0f ) t = UnityEngine.Random.Range( 3, 10 );
			GetComponent<Animation>().CrossFade( "Z_idle2" );
			walktimer += Time.deltaTime;
			if ( walktimer > (float)t )
			{
				walktimer = 0f;
				// Saved so the first Walk after idling does not read the distance moved during the
				// idle as a fresh stall.
				oldPosition = transform.position;
				stage = 3;
				return;
			}
		}
	}

	/// <summary>
	/// info.x carries the damage; health is int, so fractional results are truncated.
	/// </summary>
	public virtual IEnumerator ApplyDamage( Vector3 info )
	{
		float damage = info.x;
		float headshot = info.y;
		if ( hpoints > 0f )
		{
			hpoints = (int)( (float)hpoints - damage );
			AudioSource.PlayClipAtPoint( z_hurt, transform.position );
			if ( hpoints <= 0f )
			{
				AudioSource.PlayClipAtPoint( z_death, transform.position );
				Transform dead = (Transform)UnityEngine.Object.Instantiate( deadReplacement, transform.position, transform.rotation );
				// The live mesh hides while the corpse shows, then the body is parked at the
				// origin before the respawn decision.
				SkinnedMeshRenderer meshrender = (SkinnedMeshRenderer)transform.Find( "Mesh1" ).GetComponent( typeof(SkinnedMeshRenderer) );
				meshrender.enabled = false;
				yield return new WaitForSeconds( 0.5f );
				transform.position = Vector3.zero;
				meshrender.enabled = true;
				yield return new WaitForSeconds( 2 );
				gameMaster gameMaster = (gameMaster)UnityEngine.Object.FindObjectOfType( typeof(gameMaster) );
				gameMaster.NewSpawnPoint( typeof(Vector3), Zombnum );
				spawnPos = gameMaster.spawnPosition;
				// Vector3.forward from gameMaster yields a tougher enemy with 100 to 149 health,
				// Vector3.zero ends respawning for good, and any other point gives 50 to 99.
				if ( spawnPos == Vector3.forward )
				{
					hpoints = UnityEngine.Random.Range( 100, 150 );
					spawnPos.z += (float)Zombnum * 0.3f;
					transform.position = spawnPos;
				}
				else if ( spawnPos == Vector3.zero )
				{
					canRespawn = false;
				}
				else
				{
					hpoints = UnityEngine.Random.Range( 50, 100 );
					spawnPos.z += (float)Zombnum * 0.3f;
					transform.position = spawnPos;
				}
			}
			yield break;
		}
	}

	/// <summary>
	/// Always clears the clip and calls Play, so an unmatched type or a roll with no clip plays
	/// nothing.
	/// </summary>
	public virtual void SelectAudioClip( object type )
	{
		GetComponent<AudioSource>().clip = null;
		if ( RuntimeServices.EqualityOperator( type, "walk" ) )
		{
			t = UnityEngine.Random.Range( 1, 9 );
			if ( t == 1 )
			{
				GetComponent<AudioSource>().clip = z_walk1;
			}
			if ( t == 2 )
			{
				GetComponent<AudioSource>().clip = z_walk2;
			}
			if ( t == 3 )
			{
				GetComponent<AudioSource>().clip = z_walk3;
			}
			if ( t == 4 )
			{
				GetComponent<AudioSource>().clip = z_walk4;
			}
		}
		else
		{
			if ( RuntimeServices.EqualityOperator( type, "attack" ) )
			{
				GetComponent<AudioSource>().Stop();
				// Stops the current sound so an attack cry cuts in; picks one of three clips
				// evenly.
				t = UnityEngine.Random.Range( 1, 4 );
				if ( t == 1 )
				{
					GetComponent<AudioSource>().clip = z_attack1;
				}
				if ( t == 2 )
				{
					GetComponent<AudioSource>().clip = z_attack2;
				}
				if ( t == 3 )
				{
					GetComponent<AudioSource>().clip = z_attack3;
				}
			}
			else
			{
				if ( RuntimeServices.EqualityOperator( type, "growl" ) )
				{
					t = UnityEngine.Random.Range( 1, 3 );
					if ( t == 1 )
					{
						GetComponent<AudioSource>().clip = z_walk4;
					}
					if ( t == 2 )
					{
						GetComponent<AudioSource>().clip = z_growling;
					}
				}
			}
		}
		GetComponent<AudioSource>().Play();
	}

	public virtual void Start()
	{
		// Seeded from the clock's seconds, so only 60 distinct seeds occur.
		UnityEngine.Random.seed = DateTime.Now.Second;
		hpoints = UnityEngine.Random.Range( 50, 100 );
		player = GameObject.Find( "Player" );
		charController = (CharacterController)GetComponent( typeof(CharacterController) );
		oldPosition = new Vector3( 0f, 0f, 0f );
		canRespawn = true;
	}

	/// <summary>
	/// Copies the world pose of src onto dst, then recurses into each child of dst that has a
	/// same-named direct child in src; children with no match keep their pose.
	/// </summary>
	public static void CopyTransformsRecurse( Transform src, Transform dst )
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator( dst );
		while ( enumerator.MoveNext() )
		{
			object obj = enumerator.Current;
			Transform transform = (Transform)( ( (!(obj is Transform)) ? RuntimeServices.Coerce( obj, typeof(Transform) ) : obj ) );
			Transform transform2 = src.Find( transform.name );
			UnityRuntimeServices.Update( enumerator, transform );
			if ( (bool)transform2 )
			{
				zombieChase7.CopyTransformsRecurse( transform2, transform );
				UnityRuntimeServices.Update( enumerator, transform );
			}
		}
	}

	/// <summary>
	/// Sets every child Rigidbody to the given kinematic state and zeroes its velocity.
	/// </summary>
	public virtual void ChangeKinematic( object flag )
	{
		object property = GetComponentsInChildren( typeof(Rigidbody) );
		Rigidbody[] componentsInChildren = (Rigidbody[])( ( (!(property is Rigidbody[])) ? RuntimeServices.Coerce( property, typeof(Rigidbody[]) ) : property ) );
		componentsInChildren = (Rigidbody[])GetComponentsInChildren( typeof(Rigidbody) );
		Rigidbody[] array = componentsInChildren;
		for ( int i = 0; i < array.Length; i++ )
		{
			array[i].isKinematic = (bool)flag;
			array[i].velocity = Vector3.zero;
		}
	}

	public virtual void Main()
	{
	}
}
