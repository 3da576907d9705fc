/*
 * Collects the positions of Respawn-tagged objects once. On request it stores in the static
 * spawnPosition the nearest point that is more than 15 and less than 200 units from the player.
 * Slot 0 holds the origin, and it is the result when no point qualifies.
 */
using UnityEngine;

public class findSpawns : MonoBehaviour {
public GameObject player;
private GameObject[] gameobjs;
private UnityScript.Lang.Array spawnsArray = new UnityScript.Lang.Array(new UnityEngine.Vector3(0,0,0));

private Transform where;
private Renderer rend;
private float distance;
public static UnityEngine.Vector3 spawnPosition;
private float closest;

	/// <summary>
	/// Fills the list from the objects tagged "Respawn", after the origin in slot 0.
	/// </summary>
	public void Awake(){
		gameobjs = GameObject.FindGameObjectsWithTag("Respawn");
		for(int i = 0; i < gameobjs.Length; i++){
			where = gameobjs[i].transform;
			spawnsArray[i + 1] = where.position;
		}
	}

	/// <summary>
	/// Inside this method the parameter named Vector3 hides the type, so the type must be written
	/// as UnityEngine.Vector3.
	/// </summary>
	public void NewSpawnPoint(object Vector3){
		closest = 200;
		int kl = 0;
		for(int t = 0; t < spawnsArray.length; t++){
			spawnPosition= (UnityEngine.Vector3)spawnsArray[t];
			distance = UnityEngine.Vector3.Distance(spawnPosition, player.transform.position);
			// E.g. distances 10, 30 and 20 pick the point at 20; the one at 10 is too close.
			if(distance > 15 && distance < closest){
			closest = distance;
			kl = t;
			}
		 }
		 spawnPosition= (UnityEngine.Vector3)spawnsArray[kl];
		
		}
}
