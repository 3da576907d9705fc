/*
 * Runs the player's HUD and health state. Update drains health slowly once it is below 100, drains
 * the flashlight battery while the light is on, and raises a pause message on Escape. Health, the
 * ammo copies, progress and the message text are static, so other scripts and the pickup and
 * damage methods all change the same values. OnGUI draws one of three things: a full-screen quit
 * picture, a centred message panel that freezes time until ok or quit is pressed, or, when
 * introText is empty, the HUD with the logo, ammo, health and progress rows and a fading damage
 * overlay. Die runs as a coroutine once health reaches zero, then shows a restart message and sets
 * gameMaster.map.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerGUI : MonoBehaviour
{
    public AudioClip s_pain;

    public AudioClip s_die;

    public Texture gamelogo2;

    public Texture quitpic;

    public Texture damageTexture;

    public Texture percentBar;

    public Texture hurtBar;

    public GUIStyle button_tx1;

    public GUIStyle button_tx2;

    public GUIStyle myStyle;

    public GUIStyle bigStyle;

    /// <summary>
    /// Opacity of the damage overlay, copied from time on each GUI pass while time is positive.
    /// </summary>
    private float alpha;

    /// <summary>
    /// Ammo total for the current gun, capped at 100 and drawn at 1.4 pixels per round.
    /// </summary>
    private float percent;

    /// <summary>
    /// Screen size is boxed as object on each OnGUI call, so all layout arithmetic on it goes
    /// through the runtime's dynamic operator calls.
    /// </summary>
    private object sw;

    private object sh;

    /// <summary>
    /// Set by the quit button, and nothing in this class clears it, so OnGUI then only draws
    /// quitpic.
    /// </summary>
    private bool quit;

    /// <summary>
    /// The gun name and ammo counts are copied from guncontrol on each HUD pass and held as
    /// objects, so they are compared and concatenated dynamically.
    /// </summary>
    [NonSerialized]
    public static object curGun;

    [NonSerialized]
    public static object inClip;

    [NonSerialized]
    public static object bulletsLeft;

    [NonSerialized]
    public static object inPump;

    [NonSerialized]
    public static object shellsLeft;

    [NonSerialized]
    public static bool drawLight;

    /// <summary>
    /// Flashlight charge, drained at 0.2 per second while guncontrol.drawLight is set and drawn at
    /// 1.4 pixels per unit.
    /// </summary>
    [NonSerialized]
    public static float batteryLeft;

    /// <summary>
    /// Drawn at 1.4 pixels per unit and shown rounded up; Start resets it to 0.
    /// </summary>
    [NonSerialized]
    public static float progress;

    [NonSerialized]
    public static float health = 100f;

    [NonSerialized]
    public static object progText;

    /// <summary>
    /// Any non-empty value makes OnGUI show the message panel and stop time instead of drawing the
    /// HUD.
    /// </summary>
    [NonSerialized]
    public static string introText;

    /// <summary>
    /// Whole-number health last reported; Update compares floor(health) against it so
    /// PlayerDamage(0) fires once for each point lost.
    /// </summary>
    private int h;

    /// <summary>
    /// Seconds left on the damage overlay, also used as its alpha; PlayerDamage sets it to 2 and
    /// Die sets it to 100.
    /// </summary>
    [NonSerialized]
    public static float time;

    public PlayerGUI()
    {
    }

    public virtual IEnumerator Start()
    {
        progress = 0f;
        h = 100;
        Screen.lockCursor = false;
        yield return new WaitForSeconds(1f);
    }

    public virtual void Update()
    {
        // Health drains at 0.1 per second once below 100. Going from 90.01 to 89.99, floor gives
        // 89 < 90, so h becomes 89 and PlayerDamage(0) plays the pain sound and restarts the
        // overlay without changing health.
        if (health < 100f)
        {
            health = health - Time.deltaTime * 0.1f;
            if ((int)Mathf.Floor(health) < h)
            {
                h = (int)Mathf.Floor(health);
                PlayerDamage(0);
            }
        }
        if (guncontrol.drawLight)
        {
            batteryLeft = batteryLeft - Time.deltaTime * 0.2f;
            // Below 1 the battery counts as empty, so it is zeroed and guncontrol's light is
            // switched off.
            if (batteryLeft < 1f)
            {
                batteryLeft = 0f;
                guncontrol.drawLight = false;
            }
        }
        if (Input.GetKeyDown("escape"))
        {
            // Escape only pauses when no message is showing; the pause itself comes from OnGUI
            // stopping time while introText is non-empty.
            if (PlayerGUI.introText == string.Empty)
            {
                PlayerGUI.introText = "\n\nGame is now paused...\n\n click button to resume.";
                Screen.lockCursor = false;
            }
        }
    }

    /// <summary>
    /// The sound always plays, but health changes only while it is zero or more, so once it drops
    /// below zero later calls just play the sound. Reaching zero or below starts Die, and each
    /// applied hit sets time to 2 for the overlay.
    /// </summary>
    public virtual void PlayerDamage(int damage)
    {
        AudioSource.PlayClipAtPoint(s_pain, transform.position);
        if (health >= 0f)
        {
            health = health - (float)damage;
            time = 2f;
            if (health <= 0f)
            {
                StartCoroutine_Auto(Die());
            }
        }
    }

    /// <summary>
    /// amt is added through the runtime's dynamic addition and the result is capped at 100; h is
    /// then resynced so the next drain step counts from the new value, for example 50 + 25 gives h
    /// = 75.
    /// </summary>
    public virtual void PickupMedkit(object amt)
    {
        health = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", health, amt));
        if (health > 100f)
        {
            health = 100f;
        }
        h = (int)health;
    }

    /// <summary>
    /// Logs the pickup and adds amt to guncontrol's spare pistol bullets with no cap; the cap of
    /// 100 applies only to the ammo bar.
    /// </summary>
    public virtual void PickupAmmo1(object amt)
    {
        MonoBehaviour.print(RuntimeServices.InvokeBinaryOperator("op_Addition", "Picked up Pistol ammo = ", amt));
        guncontrol.bulletsLeft = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", guncontrol.bulletsLeft, amt));
    }

    /// <summary>
    /// Same as the pistol pickup, but adds to guncontrol's spare shotgun shells.
    /// </summary>
    public virtual void PickupAmmo2(object amt)
    {
        MonoBehaviour.print(RuntimeServices.InvokeBinaryOperator("op_Addition", "Picked up Shotgun ammo = ", amt));
        guncontrol.shellsLeft = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", guncontrol.shellsLeft, amt));
    }

    public virtual IEnumerator Die()
    {
        // A time of 100 keeps the overlay up far longer than the 2 seconds from a hit. After 1.5
        // seconds the restart message goes up, which pauses the game through OnGUI.
        time = 100f;
        AudioSource.PlayClipAtPoint(s_die, transform.position);
        yield return new WaitForSeconds(1.5f);
        PlayerGUI.introText = "\n\nThe Zombies got you!\n\nClick button\nto start over!";
        gameMaster.map = 2;
    }

    public virtual void OnGUI()
    {
        // The HUD rows below subtract fixed offsets from sh so they stack upward from the bottom
        // edge, each bar 27 pixels below its label.
        sw = Screen.width;
        sh = Screen.height;
        if (quit)
        {
            Rect quitRect = new Rect((float)0, (float)0, RuntimeServices.UnboxSingle(sw), RuntimeServices.UnboxSingle(sh));
            GUI.DrawTexture(quitRect, quitpic);
        }
        else
        {
            // When the message text is empty the HUD is drawn; otherwise the message panel in the
            // else branch takes over.
            if (UnityScript.Lang.Extensions.get_length(PlayerGUI.introText) <= 0)
            {
                int logoWidth = 150;
                int logoHeight = 84;
                // The 150x84 logo sits 5 pixels in from the top-right corner, so on an 800-wide
                // screen it starts at 800 - 150 - 5 = 645.
                Rect logoRect = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Subtraction", sw, (object)logoWidth), (object)5)), (float)5, (float)logoWidth, (float)logoHeight);
                GUI.DrawTexture(logoRect, gamelogo2);
                // The flashlight row shows only while the light is on; a full battery of 100 draws
                // a 140-pixel bar.
                if (guncontrol.drawLight)
                {
                    GUI.Button(new Rect((float)10, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", sh, (object)165)), (float)160, (float)35), "Flashlight", myStyle);
                    GUI.DrawTexture(new Rect((float)20, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", sh, (object)138)), batteryLeft * 1.4f, (float)2), percentBar, ScaleMode.StretchToFill, true, (float)0);
                }
                curGun = guncontrol.curGun;
                inClip = guncontrol.inClip;
                bulletsLeft = guncontrol.bulletsLeft;
                inPump = guncontrol.inPump;
                shellsLeft = guncontrol.shellsLeft;
                string ammoText = null;
                // The pistol bar uses clip plus spare bullets, the shotgun bar uses pump plus
                // spare shells, and any other gun gets an empty bar and no count text. For
                // example, 8 in the clip and 40 spare gives a bar of 48 × 1.4 = 67.2 pixels and
                // the text 8/40.
                if (RuntimeServices.EqualityOperator(curGun, "Pistol"))
                {
                    percent = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", inClip, bulletsLeft));
                    if (percent > 100f)
                    {
                        percent = 100f;
                    }
                    ammoText = RuntimeServices.op_Addition(RuntimeServices.op_Addition(inClip.ToString(), "/"), bulletsLeft.ToString());
                }
                else if (!RuntimeServices.EqualityOperator(curGun, "Shotgun"))
                {
                    percent = 0f;
                }
                else
                {
                    percent = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", inPump, shellsLeft));
                    if (percent > 100f)
                    {
                        percent = 100f;
                    }
                    ammoText = RuntimeServices.op_Addition(RuntimeServices.op_Addition(inPump.ToString(), "/"), shellsLeft.ToString());
                }
                // The gun name and separator are joined dynamically and coerced to string when the
                // result is not already one, so the cast below holds.
                object gunLabel = RuntimeServices.InvokeBinaryOperator("op_Addition", curGun, " : ");
                if (!(gunLabel is string))
                {
                    gunLabel = RuntimeServices.Coerce(gunLabel, typeof(string));
                }
                string label = (string)gunLabel;
                GUI.Button(new Rect((float)10, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", sh, (object)125)), (float)160, (float)35), RuntimeServices.op_Addition(label, ammoText), myStyle);
                GUI.DrawTexture(new Rect((float)20, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", sh, (object)98)), percent * 1.4f, (float)2), percentBar, ScaleMode.StretchToFill, true, (float)0);
                label = RuntimeServices.op_Addition("Health : ", Mathf.Floor(health));
                GUI.Button(new Rect((float)10, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", sh, (object)85)), (float)160, (float)35), label, myStyle);
                // At 99 health or below the bar uses hurtBar, and above that percentBar; both draw
                // 1.4 pixels per point.
                if (health <= 99f)
                {
                    GUI.DrawTexture(new Rect((float)20, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", sh, (object)58)), health * 1.4f, (float)2), hurtBar, ScaleMode.StretchToFill, true, (float)0);
                }
                else
                {
                    GUI.DrawTexture(new Rect((float)20, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", sh, (object)58)), health * 1.4f, (float)2), percentBar, ScaleMode.StretchToFill, true, (float)0);
                }
                // Progress is shown rounded up, so 12.1 displays as 13.
                label = RuntimeServices.op_Addition("Progress : ", Mathf.CeilToInt(PlayerGUI.progress));
                GUI.Button(new Rect((float)10, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", sh, (object)45)), (float)160, (float)35), label, myStyle);
                GUI.DrawTexture(new Rect((float)20, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", sh, (object)18)), PlayerGUI.progress * 1.4f, (float)2), percentBar, ScaleMode.StretchToFill, true, (float)0);
                // Because progText is an untyped object, GUI.Button is called by reflection
                // through UnityRuntimeServices; the button is 280 wide and centred at the top
                // edge.
                object[] buttonArgs = new object[3];
                buttonArgs[0] = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", sw, (object)2), (object)140)), (float)10, (float)280, (float)30);
                buttonArgs[1] = PlayerGUI.progText;
                buttonArgs[2] = myStyle;
                UnityRuntimeServices.Invoke(typeof(GUI), "Button", buttonArgs, typeof(MonoBehaviour));
                // Since time doubles as the overlay alpha, the damage texture fades as time counts
                // down.
                if (time > 0f)
                {
                    // OnGUI runs for more than one event a frame, so only the repaint counts down.
                    if (Event.current.type == EventType.Repaint) time = time - Time.deltaTime;
                    alpha = time;
                    GUI.color = new Color(1f, 1f, 1f, this.alpha);
                    GUI.DrawTexture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), this.damageTexture);
                }
            }
            else
            {
                // Setting timeScale to 0 halts gameplay while the panel is up; the ok button
                // restores it, clears the message and locks the cursor again.
                Time.timeScale = 0f;
                // The 280x200 text area is centred horizontally and starts 100 pixels above the
                // middle. The two 100x30 buttons sit 40 pixels below the middle, with ok from 115
                // to 15 left of centre and quit from 15 to 115 right of it.
                Rect textRect = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", sw, (object)2), (object)140)), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", sh, (object)2), (object)100)), (float)280, (float)200);
                GUI.Label(textRect, PlayerGUI.introText, bigStyle);
                Rect buttonRect = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", sw, (object)2), (object)115)), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Division", sh, (object)2), (object)40)), (float)100, (float)30);
                if (GUI.Button(buttonRect, "ok", button_tx2))
                {
                    Time.timeScale = 1f;
                    PlayerGUI.introText = string.Empty;
                    Screen.lockCursor = true;
                }
                buttonRect = new Rect(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Division", sw, (object)2), (object)15)), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Division", sh, (object)2), (object)40)), (float)100, (float)30);
                // Quit mutes all audio and leaves timeScale at 0, and after this OnGUI draws only
                // the quit picture.
                if (GUI.Button(buttonRect, "quit", button_tx2))
                {
                    quit = true;
                    AudioListener.volume = 0f;
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
