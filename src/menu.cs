using UnityEngine;

public class menu : MonoBehaviour{
	public bool MenuOpen = false;
	
	// Use this for initialization
	public virtual void  Start (){
		// Applies the starting state, with the menu closed so the cursor is locked and hidden.
		UpdateCursorLock();
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	// Toggles once per release, not every frame the button is held.
	if (Input.GetButtonUp("MenuOpen")) {
		MenuOpen=!MenuOpen;
		UpdateCursorLock();
	}
	}
	
	public virtual void  OnGUI (){
 	
 		// The "+" reticle is drawn only while the menu is closed.
 		if(!MenuOpen){
 			
 			GUIStyle myStyle = GUI.skin.GetStyle("Label");
           		myStyle.alignment = TextAnchor.MiddleCenter;//Or any other TextAnchor modes as you wish
           		GUI.Label(new Rect(Screen.width/2-50, Screen.height/2-25, 100, 50), "+", myStyle);//+ <= Your Reticle
       		}
 		
	}
	
	public virtual void  UpdateCursorLock (){
	// The cursor is locked exactly when it is hidden, following MenuOpen.
	Screen.lockCursor = !MenuOpen;
	Screen.showCursor = MenuOpen;
	}
}
