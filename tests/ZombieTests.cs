/*
 * Play-mode xUnit tests drive zombie behaviour through shared static helpers: Game loads a level
 * and advances time, Scenes teleports the player, and assertions read the zombie's playing
 * animation, PlayerGUI health and progress, and logged sounds. Each test begins with Game.Play or
 * Game.Load, so no state carries over between tests. Zombies are looked up by name, and Kill is
 * sent as ApplyDamage, which the tests treat as a killing hit.
 */
using UnityEngine;
using Xunit;

public class ZombieTests
{
    static readonly Vector3 Kill = new Vector3(200f, 0f, 0f);
    static readonly Vector3 FarAway = new Vector3(150f, 1.05f, 150f);

    /// <summary>
    /// Looks the zombie up by scene name, so it returns null when no object of that name is loaded
    /// or the zombie is inactive.
    /// </summary>
    static GameObject Zombie(int k) => GameObject.Find("zombie" + k);

    /// <summary>
    /// Teleports the player to FarAway with a zero final argument, which takes zombies out of chase
    /// range in the tests that call it.
    /// </summary>
    static void HideFromZombies() => Scenes.Goto(FarAway.x, FarAway.y, FarAway.z, 0f);

    [Fact]
    public void ZombieChaseAndAttack_WalksToThePlayerAttacksUpCloseAndOnlyTurnsAtTheEdgeOfSight()
    {
        GameObject player = Game.Play(1);
        Transform zombie = Zombie(1).transform;
        float before = Vector3.Distance(zombie.position, player.transform.position);
        Game.Run(2f);
        // The gap must shrink by 3 ± 0.2 over the 2 seconds, which is about 1.5 units per second
        // of approach.
        Assert.Equal(3f, before - Vector3.Distance(zombie.position, player.transform.position), 0.2);
        Assert.Equal("Z_walk1", zombie.GetComponent<Animation>().playing);
        // Places the player 1.2 units behind the zombie along z, close enough for it to attack.
        Scenes.Goto(zombie.position.x, 1.05f, zombie.position.z - 1.2f, 0f);
        Game.Run(0.5f);
        // Half a second up close must cost between 5 and 14.1 health from the starting 100.
        Assert.InRange(100f - PlayerGUI.health, 5f, 14.1f);
        Assert.Equal("Z_attack2", zombie.GetComponent<Animation>().playing);
        Game.Run(0.6f);
        Assert.Contains(Engine.Sounds, s => s.StartsWith("z_attack"));
        Vector3 at = zombie.position;
        // Moves the player 97.5 units away on z; the zombie must stay put and idle but still turn
        // toward the player.
        Scenes.Goto(at.x, 1.05f, at.z - 97.5f, 0f);
        Quaternion facing = zombie.rotation;
        Game.Run(1f);
        Assert.Equal(at, zombie.position);
        Assert.Equal("Z_idle2", zombie.GetComponent<Animation>().playing);
        Assert.NotEqual(facing.eulerAngles.y, zombie.eulerAngles.y);
        foreach (int map in new[] { 1, 3 })
        {
            Game.Play(map);
            Game.Run(0.5f);
            HideFromZombies();
            Game.Run(0.1f);
            // Each map holds seven zombies numbered from the map number, so map 3 checks zombie3
            // through zombie9.
            for (int k = map; k < map + 7; k++)
                Assert.Equal("Z_idle2", Zombie(k).GetComponent<Animation>().playing);
        }
    }

    [Fact]
    public void ZombieAvoidance_StuckZombieTurnsItsProbeUntilTheBoxIsClearThenWalksToIt()
    {
        Game.Play(1);
        // Only zombie 5 stays active so the other zombies cannot block or push it.
        for (int k = 1; k <= 7; k++)
            Zombie(k).SetActive(k == 5);
        Transform zombie = Zombie(5).transform, probe = zombie.Find("probe");
        zombie.position = new Vector3(0f, 1f, 54f);
        Scenes.Goto(0f, 1.05f, 66f, 180f);
        // A fixed seed keeps the probe's random turning the same on every run.
        Random.seed = 5;
        Game.Run(2f);
        // From z 54 the zombie advances 1.75 units toward the player at z 66 before it stops.
        Assert.Equal(55.75f, zombie.position.z, 0.05);
        Assert.False(onTriggerbox5.boxisClear5);
        Vector3 stuck = zombie.position;
        // Capped at 1000 steps so the test fails instead of looping forever if the box never
        // clears.
        for (int step = 0; step < 1000 && !onTriggerbox5.boxisClear5; step++)
            Game.Run(Scenes.Step);
        Assert.True(onTriggerbox5.boxisClear5);
        Assert.NotEqual(0f, zombie.eulerAngles.y);
        Assert.NotEqual(0f, probe.localRotation.y);
        Vector3 box = zombie.Find("probe").Find("lookatbox").position;
        Game.Run(0.5f);
        Assert.True(Vector3.Distance(zombie.position, box) < Vector3.Distance(stuck, box) - 0.5f);
    }

    [Fact]
    public void ZombieDeathAndRespawn_DeadBodyAppearsAndTheZombieReturnsFarFromThePlayerUntilOutOfLives()
    {
        GameObject player = Game.Play(2);
        GameObject zombie = Zombie(1);
        SkinnedMeshRenderer mesh = zombie.transform.Find("Mesh1").GetComponent<SkinnedMeshRenderer>();
        zombie.SendMessage("ApplyDamage", Kill);
        Assert.NotNull(GameObject.Find("zombie_dead"));
        Assert.False(mesh.enabled);
        Game.Run(0.5f);
        // For the first half second after death the zombie is parked at the origin with its mesh
        // shown again.
        Assert.Equal(Vector3.zero, zombie.transform.position);
        Assert.True(mesh.enabled);
        Game.Run(1f);
        // Zombie 1 ends up 0.3 units along z from a spawn point, so the offset is subtracted
        // before the lookup.
        Vector3 spawn = zombie.transform.position - new Vector3(0f, 0f, 0.3f);
        Assert.Contains(Scenes.Spawns, s => s == spawn);
        Assert.True(Vector3.Distance(spawn, player.transform.position) > 15f);
        // Each kill adds 80/14 to progress, so the second kill below brings it to 160/14.
        Assert.Equal(80f / 14f, PlayerGUI.progress, 0.01);
        zombie.SendMessage("ApplyDamage", Kill);
        Game.Run(2f);
        Vector3 down = zombie.transform.position;
        Game.Run(1f);
        Assert.Equal(down, zombie.transform.position);
        // After the second kill the zombie stays near the origin, and checking the same position
        // one second later shows it no longer moves.
        Assert.True(down.magnitude < 2f);
        Assert.Equal(160f / 14f, PlayerGUI.progress, 0.01);
    }

    [Fact]
    public void DeadBodySinks_ChildrenLoseCollisionsAfterFiveSecondsThenItSinksAndIsDestroyed()
    {
        Game.Play(1);
        Zombie(1).SendMessage("ApplyDamage", Kill);
        GameObject dead = GameObject.Find("zombie_dead");
        Transform body = dead.transform.GetChild(0);
        Game.Run(4.9f);
        // The colliders must still be on at 4.9 seconds and off by 5.2.
        Assert.True(body.collider.enabled);
        Game.Run(0.3f);
        Assert.False(body.collider.enabled);
        Assert.True(body.rigidbody.isKinematic);
        float y = dead.transform.position.y;
        Game.Run(5f);
        Assert.True(dead.transform.position.y < y);
        Game.Run(4f);
        // Unity's overloaded equality makes a destroyed object compare equal to null.
        Assert.True(dead == null);
    }

    [Fact]
    public void Respawn_EveryZombieWaitsHarmlesslyThenComesBackAtASpawnOffsetByItsNumber()
    {
        foreach (int map in new[] { 2, 3 })
        {
            Game.Play(map);
            HideFromZombies();
            // Map 2 numbers its zombies from 1 and map 3 from 3.
            int first = map < 3 ? 1 : 3;
            for (int k = first; k < first + 7; k++)
                Zombie(k).SendMessage("ApplyDamage", Kill);
            Game.Run(0.5f);
            // Moves the player next to the parked zombies; health must stay at 100.
            Scenes.Goto(0f, 1.05f, 1f, 180f);
            Game.Run(0.9f);
            Assert.Equal(100f, PlayerGUI.health);
            HideFromZombies();
            Game.Run(1.2f);
            for (int k = first; k < first + 7; k++)
            {
                // Zombie k appears 0.3 × k units along z from its spawn point, so zombie 4 is 1.2
                // units off.
                Vector3 spawn = Zombie(k).transform.position - new Vector3(0f, 0f, 0.3f * k);
                Assert.Contains(Scenes.Spawns, s => s == spawn);
            }
        }
    }

    [Fact]
    public void Respawn_OnLevelFourAZombieOutOfLivesComesBackToughAtTheFixedPoint()
    {
        GameObject player = Game.Play(4);
        HideFromZombies();
        gameMaster master = player.GetComponent<gameMaster>();
        for (int k = 3; k <= 9; k++)
        {
            // Three calls per zombie before the kill set up the out-of-lives case.
            for (int life = 0; life < 3; life++)
                master.NewSpawnPoint(typeof(Vector3), k);
            Zombie(k).SendMessage("ApplyDamage", Kill);
        }
        Game.Run(2.6f);
        for (int k = 3; k <= 9; k++)
        {
            // Zombie k comes back at z = 1 + 0.3 × k, for example 1.9 for zombie 3.
            Assert.Equal(new Vector3(0f, 0f, 1f + 0.3f * k), Zombie(k).transform.position);
            Zombie(k).SendMessage("ApplyDamage", new Vector3(99f, 0f, 0f));
        }
        // Exactly seven death sounds must be logged across all fourteen hits.
        Assert.Equal(7, Game.Count("z_death"));
    }

    [Fact]
    public void Respawn_OutOfLivesAZombieStaysDownAndIgnoresFurtherHits()
    {
        Game.Play(1);
        HideFromZombies();
        for (int k = 1; k <= 7; k++)
        {
            Zombie(k).SendMessage("ApplyDamage", Kill);
            // The second hit lands before any respawn.
            Zombie(k).SendMessage("ApplyDamage", Kill);
        }
        Game.Run(2.6f);
        Scenes.Goto(0f, 1.05f, -8f, 0f);
        Game.Run(1f);
        for (int k = 1; k <= 7; k++)
            Assert.Equal(Vector3.zero, Zombie(k).transform.position);
        Assert.Equal(7, Game.Count("z_death"));
        Assert.Equal(7, Game.Count("z_hurt"));
    }

    [Fact]
    public void PoseCopy_CopiesPositionAndRotationOntoSameNamedChildren()
    {
        foreach (System.Action<Transform, Transform> copy in new System.Action<Transform, Transform>[] { zombieChase1.CopyTransformsRecurse, zombieChase7.CopyTransformsRecurse })
        {
            Game.Load("mainmenu");
            Transform src = Pose("src", 1f), dst = Pose("dst", 5f);
            // An extra child exists only in the destination, to show that children with no source
            // of the same name keep their local position.
            new GameObject("extra").transform.parent = dst;
            Vector3 extra = dst.Find("extra").localPosition;
            // Runs the same checks against both static copy methods in turn.
            copy(src, dst);
            Assert.True(src.position == dst.position);
            Assert.True(src.Find("arm").Find("hand").position == dst.Find("arm").Find("hand").position);
            Assert.True(src.Find("arm").forward == dst.Find("arm").forward);
            Assert.True(extra == dst.Find("extra").localPosition);
        }
    }

    /// <summary>
    /// Builds a root, arm and hand chain whose positions and arm yaw all scale with seed, so poses
    /// built with seeds 1 and 5 differ at every level.
    /// </summary>
    static Transform Pose(string name, float seed)
    {
        Transform root = new GameObject(name).transform;
        Transform arm = new GameObject("arm").transform, hand = new GameObject("hand").transform;
        arm.parent = root;
        hand.parent = arm;
        root.position = new Vector3(seed, 0f, 0f);
        arm.localPosition = new Vector3(0f, seed, 0f);
        arm.localRotation = Quaternion.Euler(0f, 10f * seed, 0f);
        hand.localPosition = new Vector3(0f, 0f, seed);
        return root;
    }
}
