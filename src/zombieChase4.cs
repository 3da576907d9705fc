/*
 * Drives one zombie that chases, attacks, gets around obstacles, dies and respawns. FixedUpdate
 * casts a ray at the player each physics step and picks idle, turn, walk or melee by distance.
 * Walk moves the zombie and hands control to AvoidSequence once it is stuck. ApplyDamage runs the
 * death and respawn. The shared fields t, walktimer, stage and pause carry state between these
 * calls, and hpoints at zero or below or a false canRespawn halts all chasing.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;

[Serializable]
public class zombieChase4 : MonoBehaviour
{
	/// <summary>
	/// Length of the sight ray in FixedUpdate; within 3 units of this limit the zombie only turns
	/// in place.
	/// </summary>
	public float VisionDistance;
	public float movementSpeed;
	public Transform deadReplacement;
	public Transform lookatobj;
	public Transform lookatbox;
	public onTriggerbox4 boxScript;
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
	/// Index passed to gameMaster.NewSpawnPoint and used for the spawn z offset: 4 * 0.3 gives 1.2
	/// units.
	/// </summary>
	private int Zombnum;
	private GameObject player;
	private CharacterController charController;
	private Vector3 movementDirection;
	private Vector3 oldPosition;
	private int hpoints;
	private float rotationSpeed;
	private float rotationDamping;
	/// <summary>
	/// Local copy of the static onTriggerbox4.boxisClear4, refreshed on every AvoidSequence call.
	/// </summary>
	private bool isClear4;
	private bool isAvoiding;
	private Vector3 spawnPos;
	/// <summary>
	/// Avoid state: 0 set up, 1 turn the probe, 2 walk to the probe, 3 face the player, 4 idle.
	/// </summary>
	private int stage;
	private float walktimer;
	/// <summary>
	/// Shared scratch value for damage, turn side, idle time and clip choice, so each use
	/// overwrites the last.
	/// </summary>
	private int t;
	/// <summary>
	/// Seconds left before the next hit lands; it counts down only while the player is within 1.5
	/// units.
	/// </summary>
	private float pause;
	private bool canRespawn;
	
	public zombieChase4 ()
	{
		VisionDistance = 99;
		movementSpeed = 1.5f;
		Zombnum = 4;
		rotationSpeed = 0.5f;
		rotationDamping = 6;
		isClear4 = true;
	}
	
	public virtual void FixedUpdate ()
	{
		if (!canRespawn || hpoints <= 0) { return; }
		    // A zombie that falls below -10 is put back at height 10 with x and z unchanged.
		    if ((transform.position.y < -10))
		    {
		        var pos = transform.position;
		        pos.y = 10;
		        transform.position = pos;
		    }
		            
			// Calculate a direction towards the player so the AI can
			// face towards it.
			var aiPosition = transform.position + new Vector3(0, charController.height, 0);
			var direction = player.transform.position - aiPosition;
			direction = direction.normalized;
	
			var distanceToPlayer = Vector3.Distance(
				transform.position, player.transform.position);
			// The mask holds only the "playerz" layer, so the ray sees the player and ignores
			// walls on other layers.
			var layerMask = 1 << LayerMask.NameToLayer("playerz");
			movementDirection = Vector3.zero;
			var hit = new RaycastHit();
			if (Physics.Raycast(aiPosition, direction, out hit, VisionDistance, layerMask)
					&& hit.collider.gameObject == player)
			{
				movementDirection = direction;
				
				// Flattening to the ground plane can give a zero vector when the player is
				// straight above; that case does nothing this step.
				movementDirection.y = 0;
				movementDirection = movementDirection.normalized;
				if (movementDirection != Vector3.zero)
				{
					if (distanceToPlayer < 1.5f)
					{
						if (!audio.isPlaying)
						SelectAudioClip("attack");
						animation.CrossFade("Z_attack2");
						if (pause <= 0)
						{
							pause = 1;
							// Range with ints excludes the maximum, so each hit deals 5 to 14.
							t = Random.Range(5,15);
							player.SendMessage("PlayerDamage", t);
						}else{
							pause -= Time.deltaTime;
						}
					}else{
						if (distanceToPlayer < 3)
						{
							animation.CrossFade("Z_attack");
							Walk();
						}else{
							// With VisionDistance 99, a player more than 96 units away is only
							// turned toward.
							if (distanceToPlayer > VisionDistance - 3)
							{
								transform.rotation = Quaternion.Slerp(transform.rotation, 
										Quaternion.LookRotation(movementDirection, Vector3.up),
										rotationSpeed * Time.deltaTime * rotationDamping);
								animation.CrossFade("Z_idle2");
							}else{
								animation.CrossFade("Z_walk1");
								Walk();
							}
						}
					}
										
				}
				
			}else{
				animation.CrossFade("Z_idle2");
				if (!audio.isPlaying)
					SelectAudioClip("growl");
			}		
	}
	
	
	public virtual void Walk ()
	{
		var distance = Vector3.Distance(transform.position, oldPosition);
		// Moving less than 0.005 units since the last Walk adds stuck time, and a free step clears
		// it; after more than one second the avoid sequence takes over until stage 3 clears
		// isAvoiding.
		if(distance < 0.005f)
		{
				walktimer += Time.deltaTime;
				if (walktimer > 1)
					isAvoiding = true;
		}
		else if (!isAvoiding) walktimer = 0;
		if (isAvoiding)
		{
			AvoidSequence();
			return;
		}		
		oldPosition = transform.position;
		transform.rotation = Quaternion.LookRotation(movementDirection, Vector3.up);
		charController.SimpleMove(movementDirection * movementSpeed);
		if (!audio.isPlaying)
			SelectAudioClip("walk");
	}
	
	
	public virtual void AvoidSequence ()
	{
		// All stages share the walktimer field, and every stage change resets it so each stage
		// measures its own time.
		isClear4 = onTriggerbox4.boxisClear4;
		if (stage == 0)
		    {
		        stage = 1;
		        walktimer  = 0;
		        // Values 1 to 49 of the 1 to 99 draw turn one way and 50 to 99 the other, so t
		        // becomes a sign of plus or minus 1.
		        t = Random.Range(1, 100);
		        if (t < 50)
		            t = 1;
		        else 
		            t = -1;
		    }
		if (stage == 1)
		{
		    if (!isClear4)
		    {        
		        // Each call swings lookatobj by 0.03 times t degrees until the trigger box reports
		        // clear, or after 4 seconds the zombie falls back to idling.
		        lookatobj.Rotate(Vector3.up, 0.03f * t);
		         transform.LookAt(lookatbox);
		        var rot = transform.rotation;
		        // Zeroing the x and z quaternion parts keeps the LookAt turn about the vertical
		        // axis only.
		        rot.x = 0;
		        transform.rotation = rot;
		        rot = transform.rotation;
		        rot.z = 0;
		        transform.rotation = rot;
		       
		        walktimer += Time.deltaTime;
		    	if (walktimer > 4)
		    	{
		        stage = 4;
		        walktimer = 0;  	   
		   		} 
		    }else{
		        stage = 2;
		        walktimer = 0;
		    }
		}
		if (stage == 2)
		{
		     // A blocked box during the walk sends the sequence back to turning.
		     if (!isClear4)
		     {
		     	 stage = 1;
		         return;
		     }
		    movementDirection = lookatbox.position - transform.position;
		    movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
		    charController.SimpleMove(movementDirection * movementSpeed);
		    if (!audio.isPlaying)
				SelectAudioClip("walk");
		    walktimer += Time.deltaTime;
		    if (walktimer > 4)
		    {
		        stage = 3;
		        walktimer = 0;
		    }
		 }
		
		if (stage == 3)
		{
		    // Calculate a direction towards the player so the AI can
			// face towards it.
						
			movementDirection = player.transform.position - transform.position;
		    movementDirection.y = 0;
			movementDirection = movementDirection.normalized;
		
		    transform.rotation = Quaternion.Slerp(transform.rotation, 
										Quaternion.LookRotation(movementDirection, Vector3.up),
										rotationSpeed * Time.deltaTime * rotationDamping);
		
		    walktimer += Time.deltaTime;
		    if (walktimer > 0.5f)
		    {
		        isAvoiding = false;
		        walktimer = 0;
				// Resetting oldPosition here keeps the next Walk call from measuring the distance
				// covered during the avoid steps.
				oldPosition = transform.position;
		        stage = 0;
		        isClear4 = true;
		    }
		}
		if (stage == 4)
		{
			// Drawn once, as the stage starts with walktimer at 0, so the idle lasts 3 to 9 seconds.
			if (walktimer == 0) t = Random.Range(3,10);
			animation.CrossFade("Z_idle2");
		    walktimer += Time.deltaTime;
		    if (walktimer > t)
		    {
		    walktimer = 0;
		    oldPosition = transform.position;
		    stage = 3;
		    } 
		}

	}
	
	
	public virtual IEnumerator ApplyDamage (Vector3 info)
	{
		// The x component carries the damage amount.
		var damage = info.x;
		var headshot = info.y;
		if (hpoints > 0)
		{
			// While hpoints stays at zero or below, FixedUpdate returns early and further hits are
			// ignored, so the zombie is inert through both waits.
			hpoints = (int)(hpoints - damage);
			AudioSource.PlayClipAtPoint(z_hurt, transform.position);
			if (hpoints <= 0)
				{
				   // zombie dies!
				   AudioSource.PlayClipAtPoint(z_death, transform.position);
				   var dead = (Transform)Instantiate(deadReplacement, transform.position, transform.rotation);
				   SkinnedMeshRenderer meshrender = (SkinnedMeshRenderer)transform.Find("Mesh1").GetComponent(typeof(SkinnedMeshRenderer));
				   meshrender.enabled = false;
				   yield return new WaitForSeconds (0.5f);
				   transform.position = Vector3.zero;
				   meshrender.enabled = true;

				   yield return new WaitForSeconds (2);
				  
				    gameMaster other = (gameMaster)FindObjectOfType(typeof(gameMaster));

				   // The respawn point is read from the static gameMaster.spawnPosition after this
				   // call.
				   other.NewSpawnPoint(typeof(Vector3), Zombnum);
				   spawnPos = gameMaster.spawnPosition;
				   // Vector3.forward marks a tougher respawn with 100 to 149 points, zero ends
				   // respawning for good, and any other point gives 50 to 99.
				   if (spawnPos == Vector3.forward)
				   {
				   		hpoints = Random.Range(100, 150);
				   		spawnPos.z = spawnPos.z + Zombnum*0.3f;
				   		transform.position = spawnPos;
				   } else if (spawnPos == Vector3.zero) {
				   		// no respawn
				   		canRespawn = false;
				   } else {
				   		hpoints = Random.Range(50, 100);
				   		spawnPos.z = spawnPos.z + Zombnum*0.3f;
				   		transform.position = spawnPos;
				   }				   
				}
		}
	}
	
	
	public virtual void SelectAudioClip (object type)
	{
		// Clearing first means a draw that matches no case leaves no clip to play.
		audio.clip = null;
		if(Equals(type, "walk"))
			{
			t = Random.Range(1,9);
			if (t == 1)
				audio.clip = z_walk1;
			if (t == 2)
				audio.clip = z_walk2;
			if (t == 3)
				audio.clip = z_walk3;
			if (t == 4)
				audio.clip = z_walk4;		
			}
			
		if(Equals(type, "attack"))
			{
			// Stopping cuts off any current sound so the attack clip plays at once.
			audio.Stop();
			t = Random.Range(1,4);
			if (t == 1)
				audio.clip = z_attack1;
			if (t == 2)
				audio.clip = z_attack2;
			if (t == 3)
				audio.clip = z_attack3;
			}
							
		if(Equals(type, "growl"))
			{
			t = Random.Range(1,3);
			if (t == 1)
				audio.clip = z_walk4;
			if (t == 2)
				audio.clip = z_growling;
			}

		audio.Play();
	}
	
	
	public virtual void Start ()
	{
		// Seeding from the clock second gives only 60 possible random sequences.
		Random.seed = (DateTime.Now).Second;
		hpoints = Random.Range(50, 100);
		player = GameObject.Find("Player");
		charController = (CharacterController)GetComponent(typeof(CharacterController));
		// Starting from the origin makes the first Walk distance large, so the stuck timer does
		// not count on the first step.
		oldPosition = new Vector3(0,0,0);
		canRespawn = true;
	}
	
	/// <summary>
	/// Copies world position and rotation from src onto dst, then recurses into each dst child
	/// whose name matches a direct child of src; unmatched children keep their own pose.
	/// </summary>
	public static void CopyTransformsRecurse (Transform src, Transform dst) //destination
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst)
		{
			var curT = src.Find(child.name);
			if (curT)
			{
				CopyTransformsRecurse(curT, child);
			}
		}
	}
	
	public virtual void Main ()
	{
	}
}
