/*
 * Each GUI pass draws a full-screen background and one of three centered pages: an intro with a
 * play button, the control keys, or the credits. Small left and right buttons step the page index,
 * wrapping around between 0 and 2.
 */
using UnityEngine;

public class mymainMenu : MonoBehaviour {
	public Texture backpic; 
	public Texture magiclogo;
	public GUIStyle button_tx1;
	public GUIStyle button_tx2;
	public GUIStyle button_left;
	public GUIStyle button_right;
	private int menuWindow = 0;
	
	private int sw; 
	private int sh;
	
	public void OnGUI (){
	sw = Screen.width;
	sh = Screen.height;
	
		string txt;
		// Drawn first, so the labels and buttons drawn after it appear on top.
		GUI.DrawTexture (new Rect(0,0,sw,sh), backpic); 
		
		txt = "menu item";
		
		if(menuWindow == 0){
		txt =  "Prepare to face Zombies that arise!\n\n";
		txt += "Fight your way past zombies\n";
		txt += "through 4 different maps,\n";
		txt += "while trying to locate better\n";
		txt += "weapons and treasure items!";
		// The label is 280x200 and centered: on a 1024x768 screen it starts at x=372, y=284.
		GUI.Label (new Rect (sw/2-140,sh/2-100,280,200), txt, button_tx1);
		if (GUI.Button (new Rect (sw/2-50,sh/2+50,100,30), "play",button_tx2)){
		// Loads the scene by name; it must be listed in the build settings.
		Application.LoadLevel ("map1");
		}		
		}
		else if(menuWindow == 1){
		txt = "Player controls are : WASD for\nforwards, left, right, backwards\n\n";
		txt += "left shift = run, space = jump\n1234 for weapon, r = reload\n";
		txt += "\nc = crouch , f = flashlight\nb = binoculars";
		
		GUI.Label (new Rect (sw/2-140,sh/2-100,280,200), txt, button_tx1);
		}
		else if(menuWindow == 2){
		txt = "\nGame code written by Kai Fenwick at\n";
		txt += "studio.example\n(c) 2014\n\n";
		txt += "scary Music by Lorn T. Vasse";
		
		GUI.Label (new Rect (sw/2-140,sh/2-100,280,200), txt, button_tx1);
		}
		
		
		// Left wraps page 0 to 2 and right wraps page 2 to 0; both buttons sit just below the page
		// text.
		if (GUI.Button (new Rect (sw/2-120,sh/2+65,30,16), "",button_left)){
			menuWindow -= 1;
			if(menuWindow < 0)menuWindow = 2;
		}
		if (GUI.Button (new Rect (sw/2+90,sh/2+65,30,16), "",button_right)){
			menuWindow += 1;
			if(menuWindow > 2)menuWindow = 0;
		}
		
		
	}
}
