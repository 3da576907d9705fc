/*
 * Builds each named scene in code on Engine (the intro, two menus and four maps), wiring the
 * game's scripts with placeholder textures, clips and GUI styles. It also drives frames for the
 * host. Load clears the engine and dispatches by name. Run steps frames of Step seconds and
 * reloads whenever a frame leaves a level request, so a script's LoadLevel takes effect between
 * frames. Map builds the player, seven zombies, pickups, the exit, the enemy pen and props from
 * the shared position members, which a host can reuse with Goto. Where, Sounds and Describe turn
 * engine state into printable lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene the game names from the real classes, with placeholder textures, clips and
/// styles, and runs frames, loading the level a script asks for after the frame.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Frame length in seconds for every Run; it equals Engine.FixedStep, so at a time scale of 1
    /// each frame runs one FixedUpdate pass.
    /// </summary>
    public const float Step = 0.02f;

    /// <summary>Per map: the four tasks, the intro name and the next level (gameMaster.values).</summary>
    static readonly string[][] Values =
    {
        new[] { "Find the Axe", "Find the Flashlight", "Kill the zombies", "Get to the exit", "intro1", "map2" },
        new[] { "Find the Pistol", "Find the Shotgun", "Kill the zombies", "Get to the exit", "intro2", "map3" },
        new[] { "Find the Sacred Cross", "Find the Binoculars", "Kill the zombies", "Get to the exit", "intro3", "map4" },
        new[] { "Find the Biohazard Waste", "Find the Radio Dish", "Kill the zombies", "Get to the police car", "intro4", "endmenu" },
    };

    /// <summary>
    /// The two story items of each map, read as row level-1, in the same order as the first two
    /// tasks of that map's Values row: map1 gives Axe and Flashlight.
    /// </summary>
    static readonly string[][] Items =
    {
        new[] { "Axe", "Flashlight" }, new[] { "Pistol", "Shotgun" },
        new[] { "Sacred Cross", "Binoculars" }, new[] { "Biohazard Waste", "Radio Dish" },
    };

    /// <summary>Where the player starts (startx) on every map.</summary>
    public static readonly Vector3 Start = new Vector3(10f, 1.05f, 0f);

    /// <summary>Pickup positions: the map's two items, Medic Kit, Bandage, Pistol Clip, Shotgun Ammo.</summary>
    public static Vector3 Pickup(int i) => new Vector3(14f + 3f * i, 1.05f, 6f);

    /// <summary>
    /// Zombie k stands on one row at z 45, 10 units apart from x -40: k 1 at -40, k 3 at -20, k 9
    /// at 40.
    /// </summary>
    public static Vector3 ZombieAt(int k) => new Vector3(-40f + 10f * (k - 1), 1f, 45f);

    /// <summary>
    /// The end-of-level pickup point; Map puts the gate pieces 2 units and the blocking wall 3
    /// units before it, toward the start.
    /// </summary>
    public static readonly Vector3 EndLevel = new Vector3(0f, 1.05f, 60f);
    public static readonly Vector3 ExitTrigger = new Vector3(30f, 1f, 30f);
    public static readonly Vector3 PoliceCar = new Vector3(0f, 1f, 70f);
    /// <summary>
    /// Centre of the pen that GridEnemy walls in, and where the enemy and its ghost start.
    /// </summary>
    public static readonly Vector3 Enemy = new Vector3(-20f, 1f, -20f);
    /// <summary>
    /// Four points that Map marks with one object each, tagged Respawn.
    /// </summary>
    public static readonly Vector3[] Spawns =
    {
        new Vector3(10f, 1f, 8f), new Vector3(40f, 1f, 0f), new Vector3(-30f, 1f, 30f), new Vector3(10f, 1f, -50f),
    };

    public static void Load(string name)
    {
        // Clear goes first so nothing of the previous scene, its held keys or a pending level
        // request carries over, and each builder below starts from an empty scene.
        Engine.Clear();
        // Clear leaves Layers alone, so this only repeats; it names the layer that Player puts the
        // player object on.
        Engine.Layers[8] = "playerz";
        Console.WriteLine("scene: " + name);
        switch (name)
        {
            case "intro": Intro(); break;
            case "mainmenu": MainMenu(); break;
            case "endmenu": EndMenu(); break;
            // The map number is the fourth character: for map3, '3' - '0' gives 3, which picks row
            // 2 of Values and Items.
            case "map1": case "map2": case "map3": case "map4": Map(name[3] - '0'); break;
            // An unknown name throws, so a level request for a scene not listed here ends the run
            // with an exception out of Run.
            default: throw new ArgumentException("no scene named " + name);
        }
    }

    /// <summary>Runs frames for the given seconds, loading any level asked for after its frame.</summary>
    public static void Run(float seconds)
    {
        // The frame count is seconds over Step, rounded, and at least one. 1 second gives 50
        // frames and 0.3 gives 15. 0.01 gives 0.5, which Math.Round takes to the even 0, so Max
        // makes it 1.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Step)); i++)
        {
            Engine.Frame(Step);
            // The request is seen only after the whole frame; Load clears it through Engine.Clear,
            // and the rest of the count runs in the new scene.
            if (Engine.LevelRequested != null)
                Load(Engine.LevelRequested);
        }
    }

    /// <summary>Puts the player at a point and turns it to a yaw, and tilts its camera down by a pitch when given, as a mouse look would.</summary>
    public static void Goto(float x, float y, float z, float yaw, float? pitch = null)
    {
        // Only Map builds an object named Player, with a child camera named Main Camera.
        Transform player = GameObject.Find("Player").transform;
        player.position = new Vector3(x, y, z);
        // The body gets only a yaw, which also drops any earlier tilt; the pitch goes on the child
        // camera as a local rotation, so a positive pitch looks down.
        player.eulerAngles = new Vector3(0f, yaw, 0f);
        if (pitch != null)
            player.Find("Main Camera").localRotation = Quaternion.Euler(pitch.Value, 0f, 0f);
    }

    /// <summary>
    /// At most two decimals, trailing zeros dropped, invariant culture: 1.05 gives 1.05, 10 gives
    /// 10, 0.333 gives 0.33.
    /// </summary>
    static string Number(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>One line for each object of that name, active or not: where it is, what it plays, its alpha.</summary>
    public static IEnumerable<string> Where(string name)
    {
        // Engine.Objects keeps inactive objects but not those Engine.Prefab took out, so the
        // zombie_dead and sparx2 templates are never listed.
        foreach (GameObject g in Engine.Objects.Where(o => o.name == name))
        {
            Vector3 p = g.transform.position;
            string line = name + " " + Number(p.x) + " " + Number(p.y) + " " + Number(p.z) + " yaw " + Number(g.transform.eulerAngles.y);
            if (!g.activeInHierarchy)
                line += " inactive";
            // The type patterns skip objects that lack the component, and alpha is shown only
            // below 1, so opaque objects keep a short line.
            if (g.GetComponent<Animation>() is Animation a && a.playing != null)
                line += " playing " + a.playing;
            if (g.GetComponent<Renderer>() is Renderer r && r.material.color.a < 1f)
                line += " alpha " + Number(r.material.color.a);
            yield return line;
        }
    }

    /// <summary>The clips played since the last call, then forgets them; "(muted)" when the listener is silent.</summary>
    public static string Sounds()
    {
        // Muted only when the listener volume is exactly 0; the list is cleared after reading, so
        // each call reports only clips played since the last.
        string line = "sounds: " + string.Join(",", Engine.Sounds) + (AudioListener.volume == 0f ? " (muted)" : "");
        Engine.Sounds.Clear();
        return line;
    }

    /// <summary>
    /// Newlines in the text are written as \n so each drawn item stays on one output line; missing
    /// text prints as nothing, and alpha shows only below 1.
    /// </summary>
    public static string Describe(DrawnItem d) =>
        d.what + " " + d.where + " " + (d.text ?? "").Replace("\n", "\\n")
        + (d.alpha < 1f ? " alpha " + Number(d.alpha) : "");

    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        // The position is set after the parent, as a world position, so children land on the
        // absolute points their callers compute.
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent.transform;
        g.transform.position = position;
        return g;
    }

    static Texture2D Tex(string name, int width = 64, int height = 64) => new Texture2D(width, height) { name = name };

    static AudioClip Clip(string name, float length = 1f) => new AudioClip(name, length);

    /// <summary>
    /// Size is the full extent of the box; a trigger box reports overlaps instead of blocking.
    /// </summary>
    static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static void MakeCamera(string name, Vector3 position)
    {
        GameObject camera = Make(name, position);
        // The MainCamera tag is what Camera.main looks up in Unity.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static void Intro()
    {
        // The intro's moving pieces each get speed 1; both gates start tilted 10 degrees and
        // turned 180 degrees.
        MakeCamera("Main Camera", new Vector3(0f, 1f, -10f));
        GameObject screen = Make("fade", new Vector3(0f, 1f, -9f));
        screen.AddComponent<Renderer>();
        screen.AddComponent<fadeinout>().speed = 1;
        GameObject light = Make("moonlight", new Vector3(-5f, 3f, 0f));
        light.AddComponent<Light>();
        light.AddComponent<movelight>().speed = 1;
        Make("sparkle", new Vector3(0f, 1f, 3f)).AddComponent<movesparkle>().speed = 1;
        GameObject left = Make("gate_left", new Vector3(-1f, 1f, 0f));
        left.transform.eulerAngles = new Vector3(10f, 180f, 0f);
        left.AddComponent<rotateLeft>().speed = 1;
        GameObject right = Make("gate_right", new Vector3(1f, 1f, 0f));
        right.transform.eulerAngles = new Vector3(10f, 180f, 0f);
        right.AddComponent<rotateRight>().speed = 1;
    }

    static void MainMenu()
    {
        MakeCamera("Main Camera", Vector3.zero);
        // The menu scripts draw through OnGUI; their textures and styles carry only a name and a
        // size.
        mymainMenu menu = Make("menu", Vector3.zero).AddComponent<mymainMenu>();
        menu.backpic = Tex("backpic", 1024, 768);
        menu.magiclogo = Tex("magiclogo");
        menu.button_tx1 = new GUIStyle();
        menu.button_tx2 = new GUIStyle();
        menu.button_left = new GUIStyle();
        menu.button_right = new GUIStyle();
    }

    static void EndMenu()
    {
        MakeCamera("Main Camera", Vector3.zero);
        myendMenu menu = Make("menu", Vector3.zero).AddComponent<myendMenu>();
        menu.backpic = Tex("backpic", 1024, 768);
        menu.quitpic = Tex("quitpic", 1024, 768);
        menu.button_tx1 = new GUIStyle();
        menu.button_tx2 = new GUIStyle();
        menu.button_tx3 = new GUIStyle();
    }

    static void Map(int level)
    {
        // The ground is a 400 by 400 box one unit thick centred at y -0.5, so its top is at y 0.
        GameObject ground = Make("ground", new Vector3(0f, -0.5f, 0f));
        ground.tag = "terrain";
        Box(ground, new Vector3(400f, 1f, 400f));
        string[] floors = { "wood", "hard", "water" };
        for (int i = 0; i < floors.Length; i++)
        {
            // Three 4 by 8 patches at x -4, -10 and -16, each tagged with its floor name; centred
            // at -0.24 with height 0.52, their tops sit at 0.02, just above the ground.
            GameObject floor = Make(floors[i] + "_floor", new Vector3(-4f - 6f * i, -0.24f, 4f));
            floor.tag = floors[i];
            Box(floor, new Vector3(4f, 0.52f, 8f));
        }
        GameObject startx = Make("startx", Start);
        foreach (Vector3 p in Spawns)
            Make("spawn", p).tag = "Respawn";

        // Player also adds gameMaster, which the gate wiring below reads back.
        GameObject player = Player(level, startx);
        // Seven zombies a map, as gameMaster counts them: map1 and map2 hold classes 1-7, map3 and map4 classes 3-9.
        Func<int, GameObject>[] kinds =
        {
            null, Zombie<zombieChase1, onTriggerbox1>, Zombie<zombieChase2, onTriggerbox2>, Zombie<zombieChase3, onTriggerbox3>,
            Zombie<zombieChase4, onTriggerbox4>, Zombie<zombieChase5, onTriggerbox5>, Zombie<zombieChase6, onTriggerbox6>,
            Zombie<zombieChase7, onTriggerbox7>, Zombie<zombieChase8, onTriggerbox8>, Zombie<zombieChase9, onTriggerbox9>,
        };
        // Slot n takes class first+n-1, so on map3 slot 1 gets zombie3 and slot 7 zombie9;
        // kinds[0] and zombies[0] stay unused so slot numbers match zom1 to zom7 and pos1 to pos7.
        int first = level < 3 ? 1 : 3;
        GameObject[] zombies = new GameObject[8];
        for (int n = 1; n <= 7; n++)
            zombies[n] = kinds[first + n - 1](first + n - 1);

        // Six pickups in a row at z 6, from x 14 in steps of 3: the map's two items, then the four
        // shared supplies, each spinning through rotate.
        string[] items = { Items[level - 1][0], Items[level - 1][1], "Medic Kit", "Bandage", "Pistol Clip", "Shotgun Ammo" };
        for (int i = 0; i < items.Length; i++)
            Pickup(items[i], Pickup(i), player).AddComponent<rotate>();
        if (level < 4) // map4 ends at the police car
            Pickup("endlevel", EndLevel, player);

        // The gates, the glow and the wall sit around EndLevel; the glow light starts inactive,
        // and wall_gone is a solid 6 by 3 by 1.5 box one unit nearer the start than the gates.
        gameMaster master = player.GetComponent<gameMaster>();
        master.gate_left = Make("gate_left", EndLevel + new Vector3(-3f, 0.5f, -2f));
        master.gate_right = Make("gate_right", EndLevel + new Vector3(3f, 0.5f, -2f));
        master.gate_glow = Make("gate_glow", EndLevel + new Vector3(0f, 0f, -2f));
        master.gate_glow.AddComponent<Light>();
        master.gate_glow.SetActive(false);
        master.wall_gone = Make("wall_gone", EndLevel + new Vector3(0f, 0.5f, -3f));
        Box(master.wall_gone, new Vector3(6f, 3f, 1.5f));

        Make("spawner", Vector3.zero).AddComponent<findSpawns>().player = player;

        // A 4-unit trigger cube at ExitTrigger; its script gets the seven zombies and seven marker
        // points.
        exit_onTrigger exit = Make("exit_trigger", ExitTrigger).AddComponent<exit_onTrigger>();
        Box(exit.gameObject, new Vector3(4f, 4f, 4f), true);
        Transform[] marks = new Transform[8];
        // Marker k sits at x 30 + 2k - 8 and z 38, so pos1 is at 24 and pos7 at 36, 8 units past
        // the trigger.
        for (int k = 1; k <= 7; k++)
            marks[k] = Make("pos" + k, ExitTrigger + new Vector3(2f * k - 8f, 0f, 8f)).transform;
        (exit.zom1, exit.zom2, exit.zom3, exit.zom4, exit.zom5, exit.zom6, exit.zom7) =
            (zombies[1].transform, zombies[2].transform, zombies[3].transform, zombies[4].transform, zombies[5].transform, zombies[6].transform, zombies[7].transform);
        (exit.pos1, exit.pos2, exit.pos3, exit.pos4, exit.pos5, exit.pos6, exit.pos7) = (marks[1], marks[2], marks[3], marks[4], marks[5], marks[6], marks[7]);

        GridEnemy(player);

        // Three crates, 1.5 apart, as children of one parent; changeKinematic goes on the parent,
        // not on the crates.
        GameObject crates = Make("crates", new Vector3(-10f, 0.5f, 20f));
        for (int i = 0; i < 3; i++)
        {
            GameObject crate = Make("crate" + i, new Vector3(-10f + 1.5f * i, 0.5f, 20f), crates);
            crate.AddComponent<Rigidbody>();
            Box(crate, new Vector3(1f, 1f, 1f));
        }
        crates.AddComponent<changeKinematic>();
        Make("secret_door", new Vector3(20f, 1.5f, 30f)).AddComponent<secret>();
        GameObject lamp = Make("lamp", new Vector3(10f, 5f, 10f));
        lamp.AddComponent<Light>();
        lamp.AddComponent<aq>();

        // Only map4 ends at the police car: its camera starts inactive, and the car gets a trigger
        // box, the player, that camera, the siren clip and a placeholder texture and style.
        if (level == 4)
        {
            GameObject endcamera = Make("endcamera", PoliceCar + new Vector3(0f, 4f, -10f));
            endcamera.AddComponent<Camera>();
            endcamera.SetActive(false);
            exit_policecar car = Make("policecar", PoliceCar).AddComponent<exit_policecar>();
            Box(car.gameObject, new Vector3(4f, 4f, 4f), true);
            car.player = player;
            car.endcamera = endcamera.GetComponent<Camera>();
            car.s_siren = Clip("s_siren", 5f);
            car.black = Tex("black");
            car.button_tx1 = new GUIStyle();
        }
    }

    static GameObject Player(int level, GameObject startx)
    {
        // The player starts at Start, tagged Player on layer 8, with the CharacterController added
        // before CharacterMotor, which looks it up every frame.
        GameObject player = Make("Player", Start);
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<CharacterController>();
        player.AddComponent<CharacterMotor>();
        player.AddComponent<AudioSource>();

        gameMaster master = player.AddComponent<gameMaster>();
        master.startx = startx;
        master.s_creepy = Clip("s_creepy");
        // z_level and values tell gameMaster which map it is on; values is row level-1 of Values.
        master.z_level = level;
        master.values = Values[level - 1];

        PlayerGUI gui = player.AddComponent<PlayerGUI>();
        gui.s_pain = Clip("s_pain");
        gui.s_die = Clip("s_die");
        gui.gamelogo2 = Tex("gamelogo2", 150, 84);
        gui.quitpic = Tex("quitpic", 1024, 768);
        gui.damageTexture = Tex("damageTexture");
        gui.percentBar = Tex("percentBar");
        gui.hurtBar = Tex("hurtBar");
        (gui.button_tx1, gui.button_tx2, gui.myStyle, gui.bigStyle) = (new GUIStyle(), new GUIStyle(), new GUIStyle(), new GUIStyle());

        runandcrouch walker = player.AddComponent<runandcrouch>();
        (walker.soft_walk, walker.soft_run, walker.hard_walk, walker.hard_run) = (Clip("soft_walk"), Clip("soft_run"), Clip("hard_walk"), Clip("hard_run"));
        (walker.wood_walk, walker.wood_run, walker.water_walk) = (Clip("wood_walk"), Clip("wood_run"), Clip("water_walk"));
        // The ground checker sits at the feet: 1.05 - 0.95 puts it at y 0.1, just above the ground
        // top at 0.
        walker.gchecker = Make("gchecker", Start + new Vector3(0f, -0.95f, 0f), player).transform;
        player.AddComponent<menu>();

        // The eye camera is at y 1.95, 0.9 above the body, the same 0.9 given to headbobbing as
        // its midpoint.
        GameObject camera = Make("Main Camera", Start + new Vector3(0f, 0.9f, 0f), player);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Animation>();
        camera.AddComponent<AudioSource>();
        guncontrol gun = camera.AddComponent<guncontrol>();
        gun.knife = Weapon("knife", camera);
        gun.axe = Weapon("axe", camera);
        gun.glock = Weapon("glock", camera);
        gun.shot_r = Weapon("shot_r", camera);
        gun.shot_l = Weapon("shot_l", camera);
        gun.g_muzzflash = Weapon("g_muzzflash", camera);
        // Each muzzle flash object also carries its light, so both live on one object.
        gun.g_muzzlight = gun.g_muzzflash.gameObject.AddComponent<Light>();
        gun.sg_muzzflash = Weapon("sg_muzzflash", camera);
        gun.sg_muzzlight = gun.sg_muzzflash.gameObject.AddComponent<Light>();
        gun.f_light = Make("flashlight", camera.transform.position, camera);
        // The flashlight starts off, at intensity 0.
        gun.f_light.AddComponent<Light>().intensity = 0f;
        gun.crosshair = Tex("crosshair", 32, 32);
        gun.scopeTexture = Tex("scopeTexture", 1024, 768);
        (gun.s_click, gun.s_firegun, gun.s_fireshotg) = (Clip("s_click", 0.2f), Clip("s_firegun", 0.5f), Clip("s_fireshotg", 0.5f));
        (gun.s_reloadgun, gun.s_reloadshotg) = (Clip("s_reloadgun", 1f), Clip("s_reloadshotg", 0.5f));
        (gun.swoosh1, gun.swoosh2, gun.swoosh3) = (Clip("swoosh1", 0.3f), Clip("swoosh2", 0.3f), Clip("swoosh3", 0.3f));
        gun.myStyle = new GUIStyle();
        camera.AddComponent<headbobbing>().midpoint = 0.9f;
        // A second crosshair texture, separate from the one given to the gun.
        camera.AddComponent<CrosshairSimple>().crosshair = Tex("crosshair", 32, 32);
        return player;
    }

    static Transform Weapon(string name, GameObject camera)
    {
        // Weapons sit 0.3 right, 0.3 down and 0.5 ahead of the camera; the offset is in world
        // axes, which match the camera's at build time since the player starts at yaw 0.
        GameObject weapon = Make(name, camera.transform.position + new Vector3(0.3f, -0.3f, 0.5f), camera);
        weapon.AddComponent<Renderer>();
        weapon.AddComponent<Animation>();
        return weapon.transform;
    }

    /// <summary>
    /// The chase classes share no type here, so their fields are set by name through Set; each
    /// TChase must declare public fields with these names, or GetField returns null and the call
    /// throws.
    /// </summary>
    static GameObject Zombie<TChase, TBox>(int k) where TChase : MonoBehaviour, new() where TBox : MonoBehaviour, new()
    {
        Vector3 at = ZombieAt(k);
        GameObject zombie = Make("zombie" + k, at);
        zombie.tag = "zombie";
        zombie.AddComponent<CharacterController>().height = 1.8f;
        zombie.AddComponent<AudioSource>();
        zombie.AddComponent<Animation>();
        Make("Mesh1", at, zombie).AddComponent<SkinnedMeshRenderer>();
        GameObject head = Make("head", at + new Vector3(0f, 1.1f, 0f), zombie);
        head.tag = "head";
        // The head gets its own box tagged head, apart from the body's controller.
        Box(head, new Vector3(0.4f, 0.4f, 0.4f));
        GameObject probe = Make("probe", at, zombie);
        // lookatbox sits 1.5 ahead of the probe as a trigger cube and carries the matching
        // onTriggerbox script.
        GameObject box = Make("lookatbox", at + new Vector3(0f, 0f, 1.5f), probe);
        Box(box, new Vector3(0.8f, 0.8f, 0.8f), true);

        // The corpse template is a body with a rigidbody under an object with die_sink.
        // Engine.Prefab takes it out of the scene, so it only serves as deadReplacement, and each
        // zombie gets its own.
        GameObject dead = Make("zombie_dead", Vector3.zero);
        dead.AddComponent<die_sink>();
        GameObject body = Make("body", Vector3.zero, dead);
        body.AddComponent<Rigidbody>();
        Box(body, new Vector3(1.8f, 0.4f, 0.6f));
        Engine.Prefab(dead);

        TChase chase = zombie.AddComponent<TChase>();
        Set(chase, "deadReplacement", dead.transform);
        Set(chase, "lookatobj", probe.transform);
        Set(chase, "lookatbox", box.transform);
        Set(chase, "boxScript", box.AddComponent<TBox>());
        foreach (string clip in new[] { "z_walk1", "z_walk2", "z_walk3", "z_walk4", "z_attack1", "z_attack2", "z_attack3", "z_growling", "z_hurt", "z_death" })
            Set(chase, clip, Clip(clip));
        return zombie;
    }

    /// <summary>
    /// GetField finds public instance fields only; the value is stored as given, with no
    /// conversion.
    /// </summary>
    static void Set(object script, string field, object value) => script.GetType().GetField(field).SetValue(script, value);

    static GameObject Pickup(string item, Vector3 at, GameObject player)
    {
        // The object is named after the item, and the script gets the same name in item.
        GameObject pickup = Make(item, at);
        pickup.AddComponent<AudioSource>();
        pickmeUp script = pickup.AddComponent<pickmeUp>();
        script.player = player;
        script.item = item;
        script.s_pickmeup = Clip("s_pickmeup");
        script.s_bling = Clip("s_bling");
        script.myStyle = new GUIStyle();
        return pickup;
    }

    static void GridEnemy(GameObject player)
    {
        // Four walls 6 units from Enemy: the two on the z sides run 13 along x, the two on the x
        // sides 13 along z, closing a 13 by 13 pen. Each wall is 3 high, centred at y 1.5.
        Vector3[] walls = { new Vector3(0f, 0.5f, 6f), new Vector3(0f, 0.5f, -6f), new Vector3(6f, 0.5f, 0f), new Vector3(-6f, 0.5f, 0f) };
        foreach (Vector3 w in walls)
            Box(Make("pen_wall", Enemy + w), w.x == 0f ? new Vector3(13f, 3f, 1f) : new Vector3(1f, 3f, 13f));
        GameObject enemy = Make("enemy", Enemy);
        Box(enemy, new Vector3(0.8f, 0.8f, 0.8f));
        enemy.AddComponent<AudioSource>();
        enemyScript script = enemy.AddComponent<enemyScript>();
        // The spark is a template taken out of the scene, like the zombie corpses.
        GameObject spark = Make("sparx2", Vector3.zero);
        spark.AddComponent<Light>();
        Engine.Prefab(spark);
        script.sparx2 = spark.transform;
        script.soundZap = Clip("soundZap");
        script.playerbot = player.transform;
        // ghost starts at the enemy's position as a separate object.
        script.ghost = Make("ghost", Enemy).transform;
    }
}
