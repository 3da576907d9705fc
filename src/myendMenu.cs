using UnityEngine;

public class myendMenu : MonoBehaviour {
	 public Texture backpic;
	 public Texture quitpic;
	
	public GUIStyle button_tx1;
	public GUIStyle button_tx2;
	public GUIStyle button_tx3;
	
	private int menuWindow = 0;
	private bool quit = false; // shows a second picture when quitting
	
	private int sw;
 	private int sh;
	
	public virtual void  OnGUI (){
		
		sw = Screen.width;		
		sh = Screen.height;
 		
		// Once quit is set, only the quit picture is drawn from then on.
		if(quit)															// User clicked quit		
			GUI.DrawTexture(new Rect(0, 0, sw, sh), quitpic);
		
		else{
		
			GUI.DrawTexture(new Rect(0, 0, sw, sh), backpic);			// Draws the background and all is well
		
			string info = null;
			info = "Thank you for playing this game ....\nkongregate has a game size limit.\n\n";
			info += "This version has only 3 maps.\n"; 
			info += "To play the 4th map you must go to ...\nwww.calvarex.com.\n";
						
			// The text box is 280x200 centred on screen, with the two buttons placed just below
			// it.
			GUI.Label(new Rect(sw/2 - 140, sh/2 - 100, 280, 200), info, button_tx1);			// label
			
			// This needs a scene named "mainmenu" in the build.
			if(GUI.Button(new Rect(sw/2 - 115, sh/2 + 45, 100, 30), "main menu", button_tx2))		// bring them back to main menu
				Application.LoadLevel("mainmenu");
			
			// Quit only swaps to the quit picture and mutes all audio through the global listener
			// volume.
			if(GUI.Button(new Rect(sw/2 + 15, sh/2 + 45, 100, 30), "quit", button_tx2)) {			// show some other stuff
				quit = true;
				AudioListener.volume = 0;
			}
		}
	}
}
