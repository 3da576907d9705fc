/*
 * When the player enters this trigger, seven transforms are moved onto seven marker transforms,
 * each shifted one unit along +z.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class exit_onTrigger : MonoBehaviour
{
	public Transform zom1;
	
	public Transform zom2;
	
	public Transform zom3;
	
	public Transform zom4;
	
	public Transform zom5;
	
	public Transform zom6;
	
	public Transform zom7;
	
	public Transform pos1;
	
	public Transform pos2;
	
	public Transform pos3;
	
	public Transform pos4;
	
	public Transform pos5;
	
	public Transform pos6;
	
	public Transform pos7;
	
	private int t;
	
	public virtual new void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			print("collided with player");
			MoveZombies();
		}
	}
	
	public virtual void MoveZombies()
	{
		// t acts as a once-only flag: it becomes 1 after the first move, so later entries leave
		// the seven transforms where they are.
		if (t == 1)
		{
			return;
		}
		Vector3 zpos;
		zom1.position = pos1.position;
		zpos = zom1.position;
		// Vector3 is a struct, so the position is copied, edited and written back because
		// position.z cannot be set directly.
		zpos.z = zom1.position.z + 1;
		zom1.position = zpos;
		zom2.position = pos2.position;
		zpos = zom2.position;
		zpos.z = zom2.position.z + 1;
		zom2.position = zpos;
		zom3.position = pos3.position;
		zpos = zom3.position;
		zpos.z = zom3.position.z + 1;
		zom3.position = zpos;
		zom4.position = pos4.position;
		zpos = zom4.position;
		zpos.z = zom4.position.z + 1;
		zom4.position = zpos;
		zom5.position = pos5.position;
		zpos = zom5.position;
		zpos.z = zom5.position.z + 1;
		zom5.position = zpos;
		zom6.position = pos6.position;
		zpos = zom6.position;
		zpos.z = zom6.position.z + 1;
		zom6.position = zpos;
		zom7.position = pos7.position;
		zpos = zom7.position;
		zpos.z = zom7.position.z + 1;
		zom7.position = zpos;
		t = 1;
	}
}
