using UnityEngine;
using System.Collections;

public class guncontrol : MonoBehaviour {

	// Weapon Settings for your enjoyment... I mean modding
	public Transform knife; 
	public Transform axe; 
	public Transform glock;				// SemiAuto Pistol
	public Transform shot_r;				// Shotgun Right Side
	public Transform shot_l;				// Shotty Left Side
	public Transform g_muzzflash;
	public Light g_muzzlight;
	public Transform sg_muzzflash;
	public Light sg_muzzlight;
	public GameObject f_light;			// a focused Spotlight
	public Texture2D crosshair;			// 32X32 image
	public Texture2D scopeTexture;			// Image of a scope
	
	
	/// <summary>
	/// Static, so weapon ownership, current weapon and ammo are shared by all instances and kept
	/// across scene loads.
	/// </summary>
	public static bool hasAxe = false;
	public static bool hasGun = false;
	public static bool hasShotgun = false;
	public static bool hasScope = false;
	public static bool hasLight = false;
	public static bool drawLight = false;
	public static string curGun = "none";
	/// <summary>
	/// Starts full. 15 is also the capacity hard-coded in Update's reload check and in
	/// ReloadPistol, so change them together.
	/// </summary>
	public static int inClip = 15;				// gun's clip size
	public static int bulletsLeft = 5;			// The total number of bullets outside the clip
	/// <summary>
	/// Same for the shotgun: 8 is repeated in Update's reload check and in ReloadShotgun.
	/// </summary>
	public static int inPump = 8;				// shotgun's clip size
	public static int shellsLeft = 2;			// The total number of shells outside the pump
	
	public AudioClip s_click;
	public AudioClip s_firegun;
	public AudioClip s_fireshotg;
	public AudioClip s_reloadgun;
	public AudioClip s_reloadshotg;
	public AudioClip swoosh1;
	public AudioClip swoosh2;
	public AudioClip swoosh3;
	public GUIStyle myStyle;
	
	
	private bool drawCrosshairs = false;
	private bool drawScope = false;
	private bool drawReload = false;		// press R - If in clip is 0, but has more bullets > 0
	private bool drawReloading = false;	// If drawReloading = true, draw text "Reloading"
	
	// Global Variables
	private int t; 				// A random number for which attack animation to play
	private int total;
	private int times;
	private float wait;
	
	private int sw;
	private int sh;	
	// End Global Variables
 
	// Use this for initialization
	public virtual void  Start (){
		StartCoroutine(DisableRenderers());
	}
	

	// Update is called once per frame
	public virtual void  Update (){
		
		// Holding this key replays "gunsdown" every frame, and it leaves the scope and light as
		// they are.
		if(Input.GetKey("`")) {
			animation.Play("gunsdown");
			curGun = "none";
			drawCrosshairs = false;
		}
		
		// GetKey repeats while held, so the curGun check stops a held key from redoing the switch
		// every frame.
		if(Input.GetKey("1") && curGun != "Knife") {
			// Everything before the coroutine's first yield runs on this call, so the weapons are
			// hidden before the renderer below is enabled.
			StartCoroutine(DisableRenderers());
			curGun = "Knife";		
			knife.renderer.enabled = true;
			drawCrosshairs = false;
			drawScope = false;
			Camera.main.fieldOfView = 60;
			animation.Play("gunsup");
		}
				
		// The light is refused on the axe, so drawing it also turns the light off.
		if(Input.GetKey("2") && hasAxe && curGun != "Axe") {
			StartCoroutine(DisableRenderers());			// Kill everything else! 	
			curGun = "Axe";
			axe.renderer.enabled = true;	
			drawCrosshairs = false;
			drawScope = false;
			Camera.main.fieldOfView = 60;
			drawLight = false;
			f_light.light.intensity = 0;	
			animation.Play("gunsup");
			axe.animation.Play("axeup");
		}
		
		if(Input.GetKey("3") && hasGun && curGun != "Pistol") {				// If you have a gun...and you pull it	
			StartCoroutine(DisableRenderers());
			curGun = "Pistol";
			glock.renderer.enabled = true;	
			drawCrosshairs = true;	// Show Cursor
			drawScope = false;		// Hide Scope
			Camera.main.fieldOfView = 60;
			animation.Play("gunsup");
		}
		
		if(Input.GetKey("4") && hasShotgun && curGun != "Shotgun") {					// same as pistol above	
			StartCoroutine(DisableRenderers());
			curGun = "Shotgun";
			shot_r.renderer.enabled = true;	
			shot_l.renderer.enabled = true;
			drawCrosshairs = true;	// Show Cursor
			drawScope = false;		// Hide Scope
			Camera.main.fieldOfView = 60;
			drawLight = false;			// Disable the Light...it won't work on Shotgun
			f_light.light.intensity = 0;			
			animation.Play("gunsup");
		}
		
		if(Input.GetKeyDown("r")) {							// This is essentially opens up Coroutine	
			if(curGun == "Pistol" && inClip < 15 && bulletsLeft > 0)
				StartCoroutine(ReloadPistol());
			if(curGun == "Shotgun" && inPump < 8 && shellsLeft > 0)
				StartCoroutine(ReloadShotgun());
		}
		
		// Scoping puts the weapon away (curGun "none"), so nothing can fire while scoped.
		// Unscoping does not raise the weapon again.
		if(Input.GetKeyDown("b") && hasScope) {
			if(!drawScope) {
				drawScope = true;
				Camera.main.fieldOfView = 10;				// Yeah a touch of sniper
				animation.Play("gunsdown");					// Gun Down - Hide it!
				curGun = "none";							// You no longer have with gun in hand
				drawCrosshairs = false;
			} else {
				drawScope = false;
				Camera.main.fieldOfView = 60;
			}
		}
		
		// The light is refused on the shotgun and axe, and switching to either turns it off.
		if(Input.GetKeyDown("f") && hasLight && curGun != "Shotgun" && curGun != "Axe") { // Light just doesn't work with Shotgun...feel free to mod
			if(!drawLight) {
				drawLight = true;
				f_light.light.intensity = 1.3f;
			} else {
				drawLight = false;
				f_light.light.intensity = 0;
			}
		}
		
		// Only melee attacks set wait, so guns have no cooldown and fire once per click.
		wait -= Time.deltaTime;								// This is for knife and axe, which set a minimum break between attacks
		if(Input.GetMouseButtonDown(0) && wait < 0) {
			if(curGun == "Knife") SlashKnife();
			if(curGun == "Axe") SlashAxe();

			// The round is spent before the coroutine starts, so the count drops at once even if
			// the shot is delayed.
			if(curGun == "Pistol")
				if(inClip != 0) { inClip--; StartCoroutine(ShootPistol()); }
				else { drawReload = true; StartCoroutine(ShootEmpty()); }
			if(curGun == "Shotgun")
				if(inPump != 0) { inPump--; StartCoroutine(ShootShotgun()); }
				else { drawReload = true; StartCoroutine(ShootEmpty()); }
		}			
		
	}
	
	/// <summary>
	/// The hiding runs synchronously, and the 2 s wait delays nothing for the caller.
	/// </summary>
	public virtual IEnumerator  DisableRenderers (){
		// Hide everything
		knife.renderer.enabled = false;
		axe.renderer.enabled = false;
		glock.renderer.enabled = false;
		shot_r.renderer.enabled = false;
		shot_l.renderer.enabled = false;
		
		yield return new WaitForSeconds (2);
	}
	
	public virtual void  SlashKnife (){
		// Integer Range excludes the max, so this is 1 or 2 at even odds.
		t = Random.Range (1, 3);
		if(t == 1) knife.animation.Play("knifeslash");	
		else knife.animation.Play("knifestab");			
		
		t = Random.Range (1, 3);
		if(t == 1) audio.clip = swoosh1;
		else audio.clip = swoosh2;
		// The knife sound is not restarted while it is still playing, but the axe always restarts
		// its sound.
		if(!audio.isPlaying) audio.Play();

		FireBullet(10,5,2);		// force=10, damage=5, and range=2
		wait = 0.25f;			// Sets minimum break until next attack
	}
	
	public virtual void  SlashAxe (){
		axe.animation.Play("chopaxe");
		audio.clip = swoosh3;
		audio.Play();
		FireBullet(10,20,2);	// Axe has more damage 20
		wait = 0.5f;			// Slightly longer
	}
	
	// Here is an IEnumerator for the Pistol
	// This function will fire the Pistol, and allow for enemies to take damage
	public virtual System.Collections.IEnumerator  ShootPistol (){
		// While the empty-clip prompt is still up, the shot is held back 1 s.
		if(drawReload) yield return new WaitForSeconds (1);		// another check
		drawReload = false;	
		
		animation.Play("shootgun1");					// Gun Kickback
		// A random roll about the barrel axis makes consecutive flashes differ.
		g_muzzflash.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
		g_muzzflash.animation.Play("flash1");							// Flash under barrel	
		g_muzzlight.enabled = true;
		
		// Play Sound
		audio.clip = s_firegun;
		audio.Play();
		
		
		FireBullet(20,20,40);				// force=20, damage=20, and range=40
		
		// trick to flash the light bulb
		yield return new WaitForSeconds (0.1f);
		// The muzzle light stays on for only 0.1 s per shot.
		g_muzzlight.enabled = false;
	}
	
	// Here is an IEnumerator for the Shotgun
	// This function will fire the Shotgun, and allow for enemies to take damage
	public virtual System.Collections.IEnumerator  ShootShotgun (){			// make sure you reload after each Shotgun clip
		animation.Play("shootgun1");					// Gun Kickback
		shot_l.animation.Play("pumpaction");
		sg_muzzflash.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
		sg_muzzflash.animation.Play("flash2");							// Flash under barrel
		sg_muzzlight.enabled = true;
			
		// Play Sound
		audio.clip = s_fireshotg;
		audio.Play();
		
		FireBullet(30,40,20);					// Shotgun with a lot more force and damage
		
		yield return new WaitForSeconds (0.1f);				// trick to flash the light bulb
		sg_muzzlight.enabled = false;
	}
	
	public virtual System.Collections.IEnumerator  ShootEmpty (){
		// Play Sound
		audio.clip = s_click;
		audio.Play();
		if(drawReload) yield return new WaitForSeconds (1);				// just so that reloading isn't so quick to appear
		drawReload = false;
	}
	
	public virtual System.Collections.IEnumerator  ReloadPistol (){
		animation.Play("gunsdown");						// gun down - hide it
		audio.clip = s_reloadgun;							// put the sound in, but do not play!
		drawCrosshairs = false;							// hide the crosshair while reloading
		drawReloading = true;							// this will show in the script
		
		// The counts change at once, before the wait. For example, 3 in the clip plus 20 spare
		// gives 23, so 15 are loaded and 8 stay spare.
		total = inClip + bulletsLeft;				// Get the current count
		
		if(total > 15) {									// If the total is greater than 15 (Clip tops out at 15) 
			bulletsLeft = total - 15;					// The bullets left are a minimum of 1 right here
			inClip = 15;
		} else {
			inClip = total;
			bulletsLeft = 0;
		}
		yield return new WaitForSeconds (0.2f);			// wait for animation down
		audio.Play();									// play the sound 
		// The total hidden time is 0.2 s plus 70% of the reload sound's length.
		float wt =  (audio.clip.length * 0.7f);	// most of the reload sound's length
		yield return new WaitForSeconds (wt);			// hide our weapon until done..we want the user to have to wait!
		audio.Stop();
		if(curGun == "Pistol") {						// unless another weapon was drawn meanwhile
			animation.Play("gunsup");						// up - show it
			drawCrosshairs = true;
		}
		drawReloading = false;							// stop drawing "Reloading"
	}
	
	public virtual System.Collections.IEnumerator  ReloadShotgun (){		// Similar to pistol with a few exceptions
		animation.Play("gunsdown");
		audio.clip = s_reloadshotg;
		audio.loop = true;
		drawCrosshairs = false;
		drawReloading = true;							// this will show in the script
		
		total = inPump + shellsLeft;				// Get the current count
		
		// A nonzero times means a shotgun reload is still running, so this call stops here.
		if(times != 0) yield break;										// obvious...wait 'til done
		// times counts the shells loaded. For example, 5 in the pump plus 10 spare leaves the pump
		// at 8, 7 spare, and times 3.
		if(total > 8) {											// If the total is greater than 8 (Clip tops out at 8), one Shotty Shell for each time
			shellsLeft = total - 8;
			times = 8 - inPump;
			inPump = 8;											// end at 8
		} else {												// pistol and shotgun share the same counting code
			// For example, 6 in the pump plus 1 spare gives a pump of 7, 0 spare, and times 1.
			inPump = total;
			times = shellsLeft;
			shellsLeft = 0;
		}
		yield return new WaitForSeconds (0.2f);
		audio.Play();										// play the sound
		// The looping sound plays once per shell, so 3 shells wait three sound lengths.
		float wt =  times * audio.clip.length;	// for each time
		yield return new WaitForSeconds (wt);
		audio.Stop();										// stop it from looping
		if(curGun == "Shotgun") {						// unless another weapon was drawn meanwhile
			animation.Play("gunsup");
			drawCrosshairs = true;
		}
		drawReloading = false;							// stop drawing "Reloading"
		// Reset so the guard above does not reject the next reload.
		times = 0;
		audio.loop = false;								// always remember to turn it off
	}
	
	
	// May be the hidden gem of this script...although, its pretty straight forward
	// We are going to take a bullet and check to see if the enemy has been shot (ray from camera (screen))
	// The Ray reaches as far as the given range
	public virtual void  FireBullet ( int force ,   int  damage ,   int  range   ){			// force, damage, range are the variables	
		// The ray starts at this object's position and points along its forward axis.
		Vector3 rcDir = transform.TransformDirection(Vector3.forward);				// What direction is it shooting
		RaycastHit rcHit;											// where did the ray hit
		int headshot = 0;
		// range is also the cutoff, so nothing beyond it is hit.
		if (Physics.Raycast (transform.position, rcDir, out rcHit, range)) {		// fire us out - Raycast...its boolean...so true or false
			// Only a collider tagged "head" counts as a headshot, and the flag is sent as 1 or 0
			// in the vector's y.
			if(rcHit.transform.tag == "head") headshot = 1;					// if the enemy's head was shot
			
			damage *= 3;	// makes the damage look more powerful!  Triples the damage amount
			// Damage is tripled, falls off linearly with distance and is truncated. For example,
			// the pistol's 20 at 10 of 40 units gives 60 * 30/40 = 45, and a hit near full range
			// does 0.
			damage = (int)(damage * ((range - rcHit.distance)/range));
			
			// Notes:  The extra Vector3 components are so that we can send/receive an EXTRA variable
			// This is 3 float variables - DAMAGE AMOUNT - HEADSHOT - unused
			rcHit.collider.SendMessageUpwards("ApplyDamage",new Vector3 ((float)damage, (float)headshot, 0),SendMessageOptions.DontRequireReceiver);
			
		}
	}
	
	public virtual void  OnGUI (){			// draws the text and images to screen
		sw = Screen.width;					// screen values
		sh = Screen.height;
		
		int cw = crosshair.width / 2;		// crosshair resizeing
		int ch = crosshair.height / 2;
		
		// These are exclusive, with priority in this order: reload prompt, reloading text, scope,
		// crosshair.
		if(drawReload)						// reload, then shoot...no shooting while reloading..bullet will take place...but not image
			GUI.Button(new Rect(sw/2- 80, sh/2 - 40, 160, 80), "Press R to reload", myStyle);		// just a button...not for clicking

		else if(drawReloading)
			GUI.Button(new Rect(sw/2- 80, sh/2 - 40, 160, 80), "Reloading", myStyle);		// just a button...not for clicking

		else if(drawScope)						// If you are a sniper
			GUI.DrawTexture(new Rect(0, 0, sw, sh), scopeTexture);
		
		else if(drawCrosshairs) {									// Not drawing Reloading, and not sniping...draw your bad self some crosshairs!	
			// The crosshair is drawn at half the texture's size (a 32x32 image shows as 16x16), 5
			// px below centre.
			Rect r = new Rect((sw-cw)/2, (sh-ch)/2 + 5, cw, ch);
			GUI.DrawTexture(r, crosshair);
		}
	}
	
	/// <summary>
	/// This delays only code that yields on this coroutine.
	/// </summary>
	public virtual IEnumerator  Waiter ( float wt  ){
		yield return new WaitForSeconds (wt);
	}
}
