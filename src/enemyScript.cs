/*
 * Drives an enemy that walks on a unit grid. Each frame Update rolls a random move, and a
 * coroutine turns the enemy a quarter turn or steps it one unit, then snaps x and z to whole
 * numbers. After each turn or step, isCasting makes the next Update cast a ray forward. That ray
 * refreshes boxf, which blocks stepping, and zaps a player within one unit. isRotating is a busy
 * flag so Update starts nothing while a coroutine runs, and it guards the shared field t, which
 * holds both the roll and the step progress.
 */
using Boo.Lang;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class enemyScript : MonoBehaviour
{
	[NonSerialized]
	public static bool EnemyisZapped;
	
	bool isRotating;
	
	bool isCasting;
	
	public Transform sparx2;
	
	public AudioClip soundZap;
	
	public float speed = 6f;
	
	public Transform playerbot;
	
	public Transform ghost;
	
	private Vector3 curEuler;
	
	private Vector3 curPos;
	
	private Vector3 newPos;
	
	private Vector3 playPos;
	
	private bool targetFound;
	
	private Vector3 target;
	
	private Transform boxf;
	
	private Transform boxr;
	
	/// <summary>
	/// Facing index: 0 steps along +z, 1 along +x, 2 along -z and 3 along -x. A right turn adds one
	/// and a left turn subtracts one, wrapping within 0 to 3.
	/// </summary>
	private int dir;
	
	private float t;
	
	private float tz;
	
	public virtual void Update()
	{
		if (enemyScript.EnemyisZapped)
		{
			return;
		}
		if (isRotating)
		{
			return;
		}
		if (isCasting)
		{
			Raycasting();
		}
		// The int overload gives 0 to 8. Rolls 1 to 7 (seven in nine) try a forward step, 8 turns
		// right and 0 turns left. When something blocks the way ahead, the step becomes a
		// coin-flip turn.
		t = UnityEngine.Random.Range(0, 9);
		if (t >= 1)
		{
			if (t <= 7)
			{
				if (((UnityEngine.Object) boxf) == ((UnityEngine.Object) null))
				{
					StartCoroutine_Auto(MoveForward(1));
				}
				else
				{
					t = UnityEngine.Random.Range(0, 2);
					if (t >= 1)
					{
						StartCoroutine_Auto(RotateLeft());
					}
					else
					{
						StartCoroutine_Auto(RotateRight());
					}
				}
			}
			else
			{
				StartCoroutine_Auto(RotateRight());
			}
		}
		else
		{
			StartCoroutine_Auto(RotateLeft());
		}
	}
	
	public virtual void Start()
	{
		curEuler = transform.eulerAngles;
		curPos = transform.position;
		dir = 0;
		StartCoroutine_Auto(MoveForward(1));
		targetFound = true;
	}
	
	public virtual IEnumerator RotateLeft()
	{
		isRotating = true;
		// At speed 6 the turn rate is 180 degrees per second, so a quarter turn takes about half a
		// second.
		float nAngle = curEuler.y - 90;
		while (curEuler.y > nAngle)
		{
			curEuler.y = Mathf.MoveTowards(curEuler.y, nAngle, speed * 30 * Time.deltaTime);
			transform.eulerAngles = curEuler;
			yield return null;
		}
		isRotating = false;
		Roundup();
		isCasting = true;
		dir--;
		if (dir < 0)
		{
			dir = 3;
		}
	}
	
	public virtual IEnumerator RotateRight()
	{
		isRotating = true;
		float nAngle = curEuler.y + 90;
		while (curEuler.y < nAngle)
		{
			curEuler.y = Mathf.MoveTowards(curEuler.y, nAngle, speed * 30 * Time.deltaTime);
			transform.eulerAngles = curEuler;
			yield return null;
		}
		isRotating = false;
		Roundup();
		isCasting = true;
		dir++;
		if (dir > 3)
		{
			dir = 0;
		}
	}
	
	public virtual IEnumerator MoveForward(object p)
	{
		// p is 1 for a forward step, checked against boxf, or -1 for a backward step, checked
		// against boxr. A blocked step exits before isRotating is set, so Update rolls again on
		// the next frame.
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(p, 1) && ((UnityEngine.Object) boxf) != ((UnityEngine.Object) null))
		{
			yield break;
		}
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(p, -1) && ((UnityEngine.Object) boxr) != ((UnityEngine.Object) null))
		{
			yield break;
		}
		isRotating = true;
		t = 0;
		curPos = transform.position;
		t = 0;
		if (dir == 0)
		{
			newPos = curPos + new Vector3(0, 0, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", 1, p)));
		}
		if (dir == 2)
		{
			newPos = curPos + new Vector3(0, 0, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", -1, p)));
		}
		if (dir == 1)
		{
			newPos = curPos + new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", 1, p)), 0, 0);
		}
		if (dir == 3)
		{
			newPos = curPos + new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", -1, p)), 0, 0);
		}
		while (t < 1f)
		{
			// Progress grows 3 units per second at speed 6, and MoveTowards moves at most t units
			// from curPos. A one-unit step therefore lands in about a third of a second.
			t += speed * Time.deltaTime * 0.5f;
			transform.position = Vector3.MoveTowards(curPos, newPos, t);
			ghost.position = newPos;
			if (t > 1f)
			{
				Roundup();
			}
			yield return null;
		}
		yield return null;
		isRotating = false;
		isCasting = true;
	}
	
	public virtual void Roundup()
	{
		float newX = Mathf.Round(transform.position.x);
		Vector3 phack = transform.position;
		phack.x = newX;
		transform.position = phack;
		float newZ = Mathf.Round(transform.position.z);
		phack = transform.position;
		phack.z = newZ;
		transform.position = phack;
	}
	
	public virtual void Raycasting()
	{
		RaycastHit hit;
		curPos = transform.position;
		bool front;
		string objectname = " no boxes ";
		front = Physics.Raycast(curPos, transform.forward, out hit);
		// Only a hit closer than one unit, that is on the adjacent cell, counts as blocking.
		if (hit.distance < 1)
		{
			boxf = hit.transform;
		}
		else
		{
			boxf = null;
		}
		if (hit.transform != null && hit.transform.tag == "Player" && hit.distance < 1)
		{
			StartCoroutine_Auto(zapPlayer());
		}
		isCasting = false;
	}
	
	public virtual IEnumerator zapPlayer()
	{
		Debug.LogError("zapping PLAYER ..");
		// tz falls from 5 at 0.5 per second, so the spark made at the player, raised to y = 1,
		// lasts about ten seconds.
		tz = 5f;
		audio.clip = soundZap;
		audio.Play();
		Transform tempZap;
		tempZap = (Transform) UnityEngine.Object.Instantiate(sparx2, playerbot.transform.position, transform.rotation);
		Vector3 phack = tempZap.transform.position;
		phack.y = 1;
		tempZap.transform.position = phack;
		while (tz > 0)
		{
			tz -= Time.deltaTime * 0.5f;
			print("tz = " + tz);
			yield return null;
		}
		Destroy(tempZap.gameObject, 0);
	}
}
