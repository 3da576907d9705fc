/*
 * Ends the game when the player reaches this trigger. OnTriggerEnter sets t to 1, and the next
 * Update switches to the end camera, hides the player and plays the siren. OnGUI then shows a
 * message over a black screen that fades in, and afterwards loads the end menu.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class exit_policecar : MonoBehaviour
{
	public GameObject player;
	
	public Camera endcamera;
	
	public AudioClip s_siren;
	
	public Texture black;
	
	public GUIStyle button_tx1;
	
	private int t;
	
	private float time;
	
	public virtual void Update()
	{
		if (t > 0)
		{
			EndtheGame();
		}
	}
	
	public virtual new void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			t = 1;
			print("collided with player");
		}
	}
	
	public virtual void EndtheGame()
	{
		if (t == 1)
		{
			print("enabling ...");
			endcamera.gameObject.SetActive(true);
			player.gameObject.SetActive(false);
			AudioSource.PlayClipAtPoint(s_siren, endcamera.transform.position);
			t = 2;
			// Starting below zero holds the fade fully clear for the first three seconds, since
			// time grows 0.1 per second.
			time = -0.3f;
		}
	}
	
	public virtual new void OnGUI()
	{
		if (t != 2)
		{
			return;
		}
		int width;
		int height;
		string txt;
		width = Screen.width;
		height = Screen.height;
		txt = null;
		txt = "Congratulations!\n\nYou made it to the police car\n";
		txt = txt + "and escaped with your life!\n\n";
		GUI.Label(new Rect(width / 2 - 140, height / 2 - 100, 280, 100), txt, button_tx1);
		// OnGUI runs for more than one event a frame, so only the repaint moves the fade on.
		if (Event.current.type == EventType.Repaint) time += Time.deltaTime * 0.1f;
		print("time=" + time);
		float fade = default;
		if (time > 0 && time < 1f)
		{
			fade = time;
		}
		if (time > 1f)
		{
			fade = 1f;
		}
		GUI.color = new Color(1f, 1f, 1f, fade);
		GUI.DrawTexture(new Rect(0, 0, width, height), black);
		// Time reaches 1.5 about eighteen seconds in: three seconds clear, ten fading and five
		// fully black.
		if (time > 1.5f)
		{
			Screen.lockCursor = false;
			Application.LoadLevel("endmenu");
		}
	}
}
