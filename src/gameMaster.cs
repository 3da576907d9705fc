/*
 * Runs a level's flow through the static map state. Awake pauses time, fills the lives, spawn and
 * task tables and sets the intro text, and Update keeps calling MapStart while map is not 1. State
 * 0 waits for PlayerGUI.introText to be emptied and then unpauses. State 2 resets the player's
 * stats and reloads map1, state 3 opens the exit gates and state 5 loads the level named by
 * values[5]. NewSpawnPoint counts down zombies, adds progress and picks spawnPosition, and
 * NewTaskArray advances the shown task.
 */
using Boo.Lang;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class gameMaster : MonoBehaviour
{
	public UnityScript.Lang.Array zombieArray = new UnityScript.Lang.Array();
	
	public UnityScript.Lang.Array spawnsArray = new UnityScript.Lang.Array(new object[]{new Vector3(0, 0, 0)});
	
	public UnityScript.Lang.Array spawnsChoiceArray = new UnityScript.Lang.Array(new object[]{new Vector3(0, 0, 0)});
	
	public GameObject startx;
	
	public AudioClip s_creepy;
	
	public GameObject gate_left;
	
	public GameObject gate_right;
	
	public GameObject gate_glow;
	
	public GameObject wall_gone;
	
	public int z_level = 1;
	
	public string[] values;
	
	private GameObject[] gameobjs;
	
	private Transform where;
	
	private Renderer rend;
	
	private float distance;
	
	private float closest;
	
	private float zremaining;
	
	private int task;
	
	private float zpoints;
	
	private string introText = "start";
	
	[NonSerialized]
	public static UnityScript.Lang.Array taskArray = new UnityScript.Lang.Array();
	
	[NonSerialized]
	public static int map;
	
	[NonSerialized]
	public static Vector3 spawnPosition;
	
	public virtual void Awake()
	{
		PlayerGUI.introText = introText;
		print("INTRO1 = " + introText);
		NewZombieArray();
		NewSpawnArray();
		// Mode 0 must run first, because it copies the tasks that mode 1 then scans for the first
		// open one.
		NewTaskArray(0);
		NewTaskArray(1);
		transform.position = startx.transform.position;
		transform.rotation = startx.transform.rotation;
		map = 0;
		Time.timeScale = 0;
		Screen.lockCursor = false;
	}
	
	public virtual void Update()
	{
		if (map != 1)
		{
			MapStart(map);
		}
	}
	
	public virtual void MapStart(object m)
	{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(m, 0))
		{
			if (PlayerGUI.introText != string.Empty)
			{
				return;
			}
			introText = string.Empty;
			Debug.Log("awake");
			map = 1;
			Time.timeScale = 1f;
		}
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(m, 2))
		{
			transform.position = startx.transform.position;
			transform.rotation = startx.transform.rotation;
			Screen.lockCursor = false;
			if (PlayerGUI.introText != string.Empty)
			{
				return;
			}
			print("past checkpoint " + m);
			introText = "start over";
			PlayerGUI.introText = introText;
			PlayerGUI.health = 100;
			PlayerGUI.time = 0;
			PlayerGUI.progress = 0;
			map = 0;
			Time.timeScale = 0;
			Screen.lockCursor = false;
			Application.LoadLevel("map1");
		}
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(m, 3))
		{
			Debug.Log("exit ready!!!");
			AudioSource.PlayClipAtPoint(s_creepy, transform.position);
			gate_left.transform.Rotate(0, -70, 0);
			gate_right.transform.Rotate(0, 70, 0);
			gate_glow.SetActive(true);
			// MapStart has no branch for 4, so while Update keeps calling it, the gates open only
			// once.
			map = 4;
			if (z_level == 4)
			{
				Vector3 wallPos = wall_gone.transform.position;
				wallPos.y = wall_gone.transform.position.y + 6;
				wall_gone.transform.position = wallPos;
			}
		}
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(m, 5))
		{
			Application.LoadLevel(values[5]);
			Debug.Log("Load New Level !!!" + values[5]);
		}
	}
	
	public virtual void NewSpawnPoint(object Vector3, int num)
	{
		zremaining -= 1;
		print("total zremaining = " + zremaining);
		// Reaching zero ticks off task 2 with the x marker and shows the next open task.
		if (zremaining < 1)
		{
			taskArray[2] = "x";
			print("no zombies left !!!");
			NewTaskArray(1);
		}
		PlayerGUI.progress += zpoints;
		if (PlayerGUI.progress > 99)
		{
			PlayerGUI.progress = 100;
		}
		int itemWorth;
		// num selects a slot in zombieArray. When that slot's lives run out, spawnPosition comes
		// from calling the Vector3 argument with (0, 0, 1) on z_level 4 or (0, 0, 0) otherwise,
		// and no spawn point is chosen.
		if (num > 0)
		{
			itemWorth = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(zombieArray[num]);
			itemWorth--;
			zombieArray[num] = itemWorth;
			print("zombie " + num + " lives left = " + itemWorth);
			if (itemWorth < 1)
			{
				if (z_level == 4)
				{
					spawnPosition = (UnityEngine.Vector3) Boo.Lang.Runtime.RuntimeServices.InvokeCallable(Vector3, new object[]{0, 0, 1});
					return;
				}
				spawnPosition = (UnityEngine.Vector3) Boo.Lang.Runtime.RuntimeServices.InvokeCallable(Vector3, new object[]{0, 0, 0});
				return;
			}
		}
		closest = 200;
		int nn = 0;
		int b = 0;
		for (b = 0; b < 5; b++)
		{
			// The first five choices are reset to (0, 0, 0). If no spawn point lies more than 15
			// units away, nn stays 0, Random.Range(0, 0) returns 0, and that reset entry is
			// chosen.
			spawnsChoiceArray[b] = Boo.Lang.Runtime.RuntimeServices.InvokeCallable(Vector3, new object[]{0, 0, 0});
		}
		for (b = 0; b < spawnsArray.length; b++)
		{
			spawnPosition = (UnityEngine.Vector3) spawnsArray[b];
			distance = (spawnPosition - transform.position).magnitude;
			if (distance > 15)
			{
				spawnsChoiceArray[nn] = spawnsArray[b];
				nn++;
			}
		}
		int rand = UnityEngine.Random.Range(0, nn);
		spawnPosition = (UnityEngine.Vector3) spawnsChoiceArray[rand];
	}
	
	public virtual void NewZombieArray()
	{
		int m = z_level;
		// Slots 1 to 9 each get z_level lives, but the total counts seven zombies. For example,
		// z_level 1 gives 7 kills worth about 11.4 progress each, and z_level 4 gives 28 kills
		// worth about 2.86 each; either way, clearing them all adds 80.
		int num = 7;
		int i;
		for (i = 1; i < 10; i++)
		{
			zombieArray[i] = m;
		}
		zremaining = m * num;
		zpoints = 80f / zremaining;
		Debug.Log("zpoints / each =" + zpoints);
	}
	
	public virtual void NewSpawnArray()
	{
		gameobjs = GameObject.FindGameObjectsWithTag("Respawn");
		// With no Respawn objects the editor pauses through Debug.Break, and spawnsArray keeps its
		// single zero entry.
		if (gameobjs.Length == 0)
		{
			Debug.Log("No game objects are tagged with Respawn");
			Debug.Break();
		}
		int i;
		i = 0;
		while (i < gameobjs.Length)
		{
			where = (Transform) gameobjs[i].GetComponent(typeof(Transform));
			spawnsArray[i] = where.position;
			i++;
		}
	}
	
	public virtual void NewTaskArray(object x)
	{
		int i;
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(x, 0))
		{
			PlayerGUI.progress = 0;
			i = 0;
			while (i < 4)
			{
				taskArray[i] = values[i];
				print("taskarray" + i + " = " + taskArray[i]);
				i++;
			}
			// values needs at least five entries here: four tasks, then the intro key. An
			// unmatched key leaves the intro text and weapons as they were.
			if (values[4] == "intro1")
			{
				PlayerGUI.introText = "\nYou wake up in a dark place.\nHow will you survive?\n\nClick ok\nto enter the Cemetery.";
			}
			if (values[4] == "intro2")
			{
				PlayerGUI.introText = "\nYou made it through the cemetery.\nNow you must find better weapons.\n\nClick ok\nto enter the Swamp.";
				guncontrol.hasAxe = true;
				guncontrol.hasLight = true;
			}
			if (values[4] == "intro3")
			{
				PlayerGUI.introText = "\nYou're shaken, but still alive.\nThere are lots more zombies ahead.\n\nClick ok\nto enter Zombie Town.";
				guncontrol.hasAxe = true;
				guncontrol.hasLight = true;
				guncontrol.hasGun = true;
				guncontrol.hasShotgun = true;
			}
			if (values[4] == "intro4")
			{
				PlayerGUI.introText = "\nYou've proven yourself ...\nyou are a real zombie killer.\n\nClick ok to enter\nthe destroyed city.";
				guncontrol.hasAxe = true;
				guncontrol.hasLight = true;
				guncontrol.hasGun = true;
				guncontrol.hasShotgun = true;
				guncontrol.hasScope = true;
				PlayerGUI.batteryLeft = 100;
			}
			return;
		}
		i = 0;
		// Shows the first task not marked x. When that is index 3, map becomes 3 and the next
		// Update opens the exit; if all four are marked, nothing changes.
		while (i < 4)
		{
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(taskArray[i], "x"))
			{
				PlayerGUI.progText = taskArray[i];
				Debug.Log("taskArray " + i + " = " + taskArray[i]);
				if (i == 3)
				{
					map = 3;
				}
				break;
			}
			i++;
		}
	}
}
