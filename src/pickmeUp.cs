/*
 * Handles a pickup item. Each frame a short ray from the item looks for the player, and when the
 * player also faces the item, a prompt is shown and the pickup coroutine runs. Holding E applies
 * the item's effect through static game state or messages to the player, plays a chime and removes
 * the item. An item named endlevel instead sets the map to 5 and chimes.
 */
using UnityEngine;
using System.Collections;

public class pickmeUp : MonoBehaviour {
	public GameObject player;
	public string item = "Medic Kit";
	public AudioClip s_pickmeup;
	public AudioClip s_bling;
	public GUIStyle myStyle;	
	
	private bool showGUI;
	
	public void Update () {
			
			Vector3 forward = player.transform.position-transform.position;
			forward = forward.normalized;
			
			// Bit mask for the playerz layer, so the 1.2-unit ray ignores colliders on every other
			// layer.
			int mask = 1<<LayerMask.NameToLayer("playerz");
			RaycastHit hit;
			
			// Reset every frame, so the prompt vanishes as soon as the player leaves range or
			// turns away.
			showGUI = false;
			if (Physics.Raycast(transform.position, forward, out hit, 1.2f, mask)){
				if(hit.collider.gameObject == player){
					
						if(item == "endlevel")
						{
						gameMaster.map = 5;
						// Plays only when idle, so standing in range does not restart the clip
						// every frame.
						if( !audio.isPlaying ){
						audio.clip = s_bling;
						audio.Play();
						}
						}else
						{
						Vector3 vectorToTarget = transform.position - player.transform.position;
     					// Yaw of the direction from player to item; DeltaAngle then gives the
     					// shortest signed gap to the player's own yaw.
     					float angleToObject  = Quaternion.LookRotation(vectorToTarget).eulerAngles.y;
     					float myangle = player.transform.eulerAngles.y;

   						// E.g. an item yaw of 350 and a player yaw of 5 give 15, which hides the
   						// prompt.
   						float x = Mathf.Abs(Mathf.DeltaAngle(angleToObject, myangle));
						// A yaw difference of 15 degrees or more, the short way round, hides the
						// prompt.
						if(x >= 15)return;
						
						showGUI = true;
						// Started again every frame the prompt shows; each run checks the E key
						// once and ends without waiting if the key is up.
						StartCoroutine(PickmeUp());
						}
			}
				
		}
	}
	
	public IEnumerator PickmeUp(){
		bool orientation = true;
			if( !audio.isPlaying ){
			audio.clip = s_pickmeup;
			audio.Play();
			}
			
			if(Input.GetKey("e")){
				// SendMessage calls the named method on the player's components, with the amount
				// as its argument.
				if( item == "Medic Kit")
				player.SendMessage("PickupMedkit", 100);
				else if( item == "Bandage")
				player.SendMessage("PickupMedkit", 50);
				else if( item == "Pistol Clip")
				player.SendMessage("PickupAmmo1", 15);
				else if( item == "Shotgun Ammo")
				player.SendMessage("PickupAmmo2", 25);
				else if( item == "Axe")
				{
				guncontrol.hasAxe = true; PlayerGUI.progress += 10;
				gameMaster.taskArray[0] = "x";
				player.SendMessage("NewTaskArray", 1);
				}
				else if( item == "Pistol")
				{
				guncontrol.hasGun = true; PlayerGUI.progress += 10;
				gameMaster.taskArray[0] = "x";
				player.SendMessage("NewTaskArray", 1);
				}
				else if( item == "Shotgun")
				{
				guncontrol.hasShotgun = true; PlayerGUI.progress += 10;
				gameMaster.taskArray[1] = "x";
				player.SendMessage("NewTaskArray", 1);
				}
				else if( item == "Flashlight"){
				// Progress and the task slot are credited only when the light is not owned yet;
				// the battery refills on every pickup.
				if(guncontrol.hasLight != orientation){PlayerGUI.progress += 10;
				gameMaster.taskArray[1] = "x";
				player.SendMessage("NewTaskArray", 1);
				}
				
				guncontrol.hasLight = true; PlayerGUI.batteryLeft=100;
				}
				else if( item == "Sacred Cross"){
				PlayerGUI.progress += 10;
				gameMaster.taskArray[0] = "x";
				player.SendMessage("NewTaskArray", 1);
				}
				else if( item == "Binoculars")
				{
				guncontrol.hasScope = true; PlayerGUI.progress += 10;
				gameMaster.taskArray[1] = "x";
				player.SendMessage("NewTaskArray", 1);
				}
				else if( item == "Biohazard Waste")
				{
				PlayerGUI.progress += 10;
				gameMaster.taskArray[0] = "x";
				player.SendMessage("NewTaskArray", 1);
				}
				else if( item == "Radio Dish")
				{
				guncontrol.hasScope = true; PlayerGUI.progress += 10;
				gameMaster.taskArray[1] = "x";
				player.SendMessage("NewTaskArray", 1);
				}
				// The bling plays at the item's spot, since deactivating would cut this object's audio.
				AudioSource.PlayClipAtPoint(s_bling, transform.position);
				// Clearing and deactivating stops Update, so the item cannot be taken twice; the
				// destroy is queued first, as deactivating also ends this coroutine.
				item = string.Empty;
				Destroy(gameObject, 1.3f);
				gameObject.SetActive(false);
				yield return new WaitForSeconds(1.3f);
				Destroy(gameObject);
				
			}
	}
	
	public void OnGUI () {
	
		if(!showGUI)  return;
		
		if(showGUI)
		{
			int screenWidth = Screen.width;
			int screenHeight = Screen.height;
			
			string msg = "Press E to pick up "+ item;
			GUIStyle pressStyle = myStyle;
		GUI.Button (new Rect (screenWidth/2-80,screenHeight/2-40,160,80), msg, pressStyle);
		
		}
	}
}
