using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes for a test, with the statics the scripts share reset first.</summary>
static class Game
{
    public static void Load(string scene)
    {
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
        PlayerGUI.health = 100f;
        PlayerGUI.progress = 0f;
        PlayerGUI.time = 0f;
        PlayerGUI.batteryLeft = 0f;
        PlayerGUI.introText = null;
        guncontrol.hasAxe = guncontrol.hasGun = guncontrol.hasShotgun = guncontrol.hasScope = guncontrol.hasLight = false;
        guncontrol.drawLight = false;
        guncontrol.curGun = "none";
        (guncontrol.inClip, guncontrol.bulletsLeft, guncontrol.inPump, guncontrol.shellsLeft) = (15, 5, 8, 2);
        gameMaster.map = 0;
        gameMaster.taskArray = new UnityScript.Lang.Array();
        enemyScript.EnemyisZapped = false;
        Engine.Sounds.Clear();
        Scenes.Load(scene);
    }

    /// <summary>Loads a map, wakes it and clicks "ok" on its intro box.</summary>
    public static GameObject Play(int map)
    {
        Load("map" + map);
        Engine.Frame(Scenes.Step);
        Click("ok");
        Engine.Frame(Scenes.Step);
        return GameObject.Find("Player");
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < (int)System.Math.Round(seconds / Scenes.Step); i++)
            Engine.Frame(Scenes.Step);
    }

    public static void Press(string key)
    {
        Engine.Press(key);
        Engine.Frame(Scenes.Step);
    }

    public static void ClickAt(float x, float y)
    {
        Engine.Click(x, y);
        Engine.Frame(Scenes.Step);
    }

    /// <summary>Clicks the centre of the button drawn with that text in the last frame.</summary>
    public static void Click(string text)
    {
        DrawnItem b = Engine.Drawn.Last(d => d.what == "button" && d.text == text);
        ClickAt(b.where.x + b.where.width / 2, b.where.y + b.where.height / 2);
    }

    public static string Texts() => string.Join("|", Engine.Drawn.Select(d => d.text));

    public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public static int Count(string sound) => Engine.Sounds.Count(s => s == sound);

    /// <summary>A box collider with a probe, for what a test places in the scene.</summary>
    public static Probe Target(string name, Vector3 at, Vector3 size)
    {
        GameObject g = new GameObject(name);
        g.transform.position = at;
        g.AddComponent<BoxCollider>().size = size;
        return g.AddComponent<Probe>();
    }
}

/// <summary>Records the damage sent to its object and calls back from Start.</summary>
public class Probe : MonoBehaviour
{
    public readonly System.Collections.Generic.List<Vector3> damage = new System.Collections.Generic.List<Vector3>();
    public System.Action started;

    void Start() => started?.Invoke();

    void ApplyDamage(Vector3 info) => damage.Add(info);
}
