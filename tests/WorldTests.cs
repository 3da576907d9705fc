/*
 * Moves the player with Scenes.Goto, holds axes and keys through Engine, and runs frames to check
 * many systems. These are the triggers, the ending, the grid enemy, movement and footsteps, camera
 * bob, the cursor, the crosshair, the secret door, frozen bodies and spawn choice. Positions are
 * read from named objects and Scenes constants, and each test starts from Game.Load's reset.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void ExitTrigger_PlayerEnteringPutsEachZombieOneUnitPastItsMarkerOnce()
    {
        Game.Play(1);
        Scenes.Goto(Scenes.ExitTrigger.x, 1.05f, Scenes.ExitTrigger.z, 0f);
        Game.Run(Scenes.Step);
        // Each of zombie1 to zombie7 must end within 0.1 of its marker posk moved one unit along
        // +z.
        for (int k = 1; k <= 7; k++)
        {
            Vector3 mark = GameObject.Find("pos" + k).transform.position + new Vector3(0f, 0f, 1f);
            Assert.True(Vector3.Distance(mark, GameObject.Find("zombie" + k).transform.position) < 0.1f);
        }
        // Walking away and coming back into the trigger must not move zombie1 again, so the move
        // happens once.
        Scenes.Goto(0f, 1.05f, -30f, 0f);
        Game.Run(1f);
        Vector3 away = GameObject.Find("zombie1").transform.position;
        Scenes.Goto(Scenes.ExitTrigger.x, 1.05f, Scenes.ExitTrigger.z, 0f);
        Game.Run(Scenes.Step);
        Assert.True(Vector3.Distance(away, GameObject.Find("zombie1").transform.position) < 0.1f);
    }

    [Fact]
    public void PoliceCarEnding_SwitchesCameraPlaysSirenCongratulatesFadesAndLoadsEndMenu()
    {
        GameObject player = Game.Play(4);
        GameObject endcamera = Game.Get<exit_policecar>("policecar").endcamera.gameObject;
        // Marking tasks 0 to 2 and calling NewTaskArray opens the final task before the player
        // heads for the car.
        gameMaster.taskArray[0] = gameMaster.taskArray[1] = gameMaster.taskArray[2] = "x";
        player.GetComponent<gameMaster>().NewTaskArray(1);
        Game.Run(Scenes.Step);
        Scenes.Goto(0f, 1.05f, 58f, 0f);
        Engine.SetAxis("Vertical", 1f);
        // Holding forward from z 58, frames run until the end camera turns on, for at most 500
        // frames.
        for (int step = 0; step < 500 && !endcamera.activeSelf; step++)
            Game.Run(Scenes.Step);
        // The ending shows at once, but no level is requested yet.
        Assert.Null(Engine.LevelRequested);
        Assert.True(endcamera.activeSelf);
        Assert.False(player.activeSelf);
        Assert.Contains("s_siren", Engine.Sounds);
        Assert.Contains("Congratulations!", Game.Texts());
        Game.Run(10f);
        // Ten seconds later the black overlay is part-way in, at alpha 0.6 to 0.8; endmenu is
        // requested only after a further 8.5 s.
        Assert.InRange(Assert.Single(Engine.Drawn, d => d.text == "black").alpha, 0.6f, 0.8f);
        Assert.Null(Engine.LevelRequested);
        Game.Run(8.5f);
        Assert.Equal("endmenu", Engine.LevelRequested);
    }

    /// <summary>Puts the player ahead of the grid enemy, starts play and lets it take its first step and look.</summary>
    static GameObject EnemyMeetsPlayer(float ahead)
    {
        Game.Load("map1");
        Game.Run(Scenes.Step);
        // Yaw 180 turns the player to face back along −z, toward the enemy.
        Scenes.Goto(Scenes.Enemy.x, 1.05f, Scenes.Enemy.z + ahead, 180f);
        Game.Click("ok");
        Game.Run(0.5f);
        return GameObject.Find("sparx2");
    }

    [Fact]
    public void GridEnemy_WalksOneUnitAndZapsThePlayerJustAhead()
    {
        GameObject spark = EnemyMeetsPlayer(2.4f);
        // In the first half second the enemy steps exactly one unit along +z, and the spark
        // appears at height 1.
        Assert.Equal(Scenes.Enemy + new Vector3(0f, 0f, 1f), GameObject.Find("enemy").transform.position);
        Assert.NotNull(spark);
        Assert.Equal(1f, spark.transform.position.y);
        Assert.Contains("soundZap", Engine.Sounds);
    }

    [Fact]
    public void GridEnemy_ZapsOnlyAPlayerLessThanOneUnitAhead()
    {
        // After its step the enemy is at Enemy.z + 1, so 2.4 leaves a gap of 1.4 that is zapped
        // and 2.6 a gap of 1.6 that is not.
        Assert.Null(EnemyMeetsPlayer(2.6f));
    }

    [Fact]
    public void GridEnemy_TurnsBothWaysAtRandomAndAtTheWallsOfItsPenInsteadOfWalkingIntoThem()
    {
        Game.Play(1);
        // Fixing the seed makes the random turns repeat from run to run.
        Random.seed = 3;
        Transform enemy = GameObject.Find("enemy").transform;
        int freeLeft = 0, freeRight = 0;
        float yaw = enemy.eulerAngles.y;
        int turning = 0;
        for (int frame = 0; frame < 1500; frame++)
        {
            // The point one unit ahead is taken before the frame, so each turn is judged against
            // where the enemy was heading.
            Vector3 ahead = enemy.position + enemy.forward - Scenes.Enemy;
            Game.Run(Scenes.Step);
            Vector3 offset = enemy.position - Scenes.Enemy;
            // The enemy must never leave the 10 by 10 square centred on Scenes.Enemy.
            Assert.InRange(offset.x, -5.01f, 5.01f);
            Assert.InRange(offset.z, -5.01f, 5.01f);
            // Wraps the yaw change into −180..180: going from 350 to 10 gives (10 − 350 + 540) %
            // 360 − 180 = 20.
            float delta = (enemy.eulerAngles.y - yaw + 540f) % 360f - 180f;
            int turn = Mathf.Abs(delta) < 0.001f ? 0 : System.Math.Sign(delta);
            // Only the first frame of a turn counts, and only when the point ahead was inside the
            // pen, so turns forced by a wall are left out; a rising yaw counts as a right turn.
            if (turn != 0 && turning == 0 && Mathf.Abs(ahead.x) < 5.5f && Mathf.Abs(ahead.z) < 5.5f)
                _ = turn > 0 ? freeRight++ : freeLeft++;
            (yaw, turning) = (enemy.eulerAngles.y, turn);
        }
        // Both directions must appear as free choices over the 1500 frames.
        Assert.True(freeLeft > 0 && freeRight > 0);
    }

    [Fact]
    public void RunCrouchFootsteps_KeysSetSpeedsCrouchHalvesHeightAndStepsSoundByGround()
    {
        GameObject player = Game.Play(1);
        CharacterMotor motor = player.GetComponent<CharacterMotor>();
        CharacterController body = player.GetComponent<CharacterController>();
        Engine.SetAxis("Vertical", 1f);
        Game.Run(0.5f);
        // Walking allows 3 forward and 1 backward, and 0.5 s of forward input must reach z 1.5.
        Assert.Equal((3f, 1f), (motor.movement.maxForwardSpeed, motor.movement.maxBackwardsSpeed));
        Assert.Equal(1.5f, player.transform.position.z, 0.1);
        Assert.Equal("soft_walk", player.GetComponent<AudioSource>().clip.name);
        Engine.Hold("left shift");
        Game.Run(0.1f);
        // Holding shift doubles the forward speed to 6, sets backward to 3 and switches to the run
        // clip.
        Assert.Equal((6f, 3f), (motor.movement.maxForwardSpeed, motor.movement.maxBackwardsSpeed));
        Assert.Equal("soft_run", player.GetComponent<AudioSource>().clip.name);
        Engine.Hold("c");
        Game.Run(1f);
        // Crouching sets sideways 2 and backward 1, a body height of 1 and a player y of 0.55.
        Assert.Equal((2f, 1f), (motor.movement.maxSidewaysSpeed, motor.movement.maxBackwardsSpeed));
        Assert.Equal(1f, body.height, 0.01);
        Assert.Equal(0.55f, player.transform.position.y, 0.01);
        Engine.Release("c");
        Engine.Release("left shift");
        string[] floors = { "wood", "hard", "water" };
        for (int i = 0; i < floors.Length; i++)
        {
            // The floor patches lie at x −4, −10 and −16 with z 2, and each gives its own walk
            // clip.
            Scenes.Goto(-4f - 6f * i, 1.05f, 2f, 0f);
            Game.Run(0.2f);
            Assert.Equal(floors[i] + "_walk", player.GetComponent<AudioSource>().clip.name);
        }
        Engine.SetAxis("Vertical", 0f);
        Game.Run(0.1f);
        // With no vertical input the footstep source stops.
        Assert.False(player.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void HeadBobbing_SidewaysInputBobsTheCameraAndStillInputReturnsItToMidpoint()
    {
        Game.Play(1);
        Transform camera = GameObject.Find("Main Camera").transform;
        Engine.SetAxis("Horizontal", 0.5f);
        Game.Run(0.06f);
        // 0.9 + sin(0.6) × 0.06 × 0.5 ≈ 0.9 + 0.5646 × 0.03 ≈ 0.9169 after 0.06 s at half sideways
        // input.
        Assert.Equal(0.9f + Mathf.Sin(0.6f) * 0.06f * 0.5f, camera.localPosition.y, 0.0001);
        Engine.SetAxis("Horizontal", 0f);
        Game.Run(Scenes.Step);
        // One frame without input puts the camera back at exactly 0.9.
        Assert.Equal(0.9f, camera.localPosition.y, 0.0001);
    }

    [Fact]
    public void CursorMenu_MenuOpenTogglesCursorLockAndTheReticle()
    {
        Game.Play(1);
        Assert.True(Screen.lockCursor);
        Assert.Contains(Engine.Drawn, d => d.text == "+");
        // MenuOpen is pressed as an input name rather than a key.
        Game.Press("MenuOpen");
        Game.Run(Scenes.Step);
        Assert.False(Screen.lockCursor);
        Assert.True(Screen.showCursor);
        // While the menu is open the cursor is free and the + reticle is not drawn; a second press
        // restores both.
        Assert.DoesNotContain(Engine.Drawn, d => d.text == "+");
        Game.Press("MenuOpen");
        Game.Run(Scenes.Step);
        Assert.True(Screen.lockCursor);
        Assert.Contains(Engine.Drawn, d => d.text == "+");
    }

    [Fact]
    public void SimpleCrosshair_DrawnCentredAtHalfSizeAndHiddenWhileFiring()
    {
        Game.Play(1);
        // A 16×16 crosshair at (504,376) has its centre at (512,384).
        Assert.Contains(Engine.Drawn, d => Scenes.Describe(d) == "texture (504,376 16x16) crosshair");
        Engine.Hold("Fire1");
        Game.Run(Scenes.Step);
        // Holding Fire1 hides the crosshair on the next frame.
        Assert.DoesNotContain(Engine.Drawn, d => d.text == "crosshair");
    }

    [Fact]
    public void Secret_TurnsToYaw270OnceThePistolIsOwnedAndOnlyOnce()
    {
        Game.Play(2);
        Transform door = GameObject.Find("secret_door").transform;
        Game.Run(0.1f);
        // Before the pistol is owned, the door stays at yaw 0.
        Assert.Equal(0f, door.eulerAngles.y);
        Scenes.Goto(Scenes.Pickup(0).x, 1.05f, 5f, 0f);
        Game.Press("e");
        Game.Run(0.1f);
        // Taking pickup 0 on this map turns the door to 270 within 0.1 s.
        Assert.Equal(270f, door.eulerAngles.y, 0.01);
        door.eulerAngles = Vector3.zero;
        Game.Run(0.1f);
        // Set back to 0, the door stays there, so the turn happens only once.
        Assert.Equal(0f, door.eulerAngles.y);
    }

    [Fact]
    public void FrozenBodies_ChildRigidbodiesKinematicAtStartAndReleasedOnTheFirstUpdateOnly()
    {
        Game.Load("map1");
        GameObject crates = GameObject.Find("crates");
        Probe probe = crates.AddComponent<Probe>();
        bool frozen = false;
        // Probe.Start records whether every child Rigidbody of crates is kinematic at start time.
        probe.started = () => frozen = System.Array.TrueForAll(crates.GetComponentsInChildren(typeof(Rigidbody)), r => ((Rigidbody)r).isKinematic);
        Game.Run(Scenes.Step);
        Assert.True(frozen);
        Rigidbody crate = GameObject.Find("crate0").GetComponent<Rigidbody>();
        // After the first frame crate0 has been released.
        Assert.False(crate.isKinematic);
        crate.isKinematic = true;
        Game.Run(0.1f);
        // When frozen again by hand it stays frozen, so the release is not repeated.
        Assert.True(crate.isKinematic);
    }

    [Fact]
    public void ClosestSpawn_PicksTheNearestSpawnMoreThan15UnitsAwayOrTheOrigin()
    {
        Game.Play(1);
        findSpawns spawner = Game.Get<findSpawns>("spawner");
        spawner.NewSpawnPoint(null);
        // From the start, the chosen spawn is Scenes.Spawns[1], the nearest one more than 15 units
        // away.
        Assert.Equal(Scenes.Spawns[1], findSpawns.spawnPosition);
        Scenes.Goto(1000f, 1.05f, 1000f, 0f);
        spawner.NewSpawnPoint(null);
        // Far from every spawn, the result is Vector3.zero.
        Assert.Equal(Vector3.zero, findSpawns.spawnPosition);
    }
}
