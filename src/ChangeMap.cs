/*
 * Moves the player to another map while they stand in this trigger. The target map is looked up
 * lazily by name under the save root object. OnTriggerStay2D only raises ok, and the next Update
 * runs GoMap once and clears the flag.
 */
using UnityEngine;

public class ChangeMap : MonoBehaviour {
	public GameObject map;
	public string mapName;
	public int direction;
	public Vector3 coordinate;
	public bool IsBigMap;
	public bool ok;
	public GameObject mapManager;
	// Update is called once per frame
	public virtual void Update () {
		if (mapManager == null) {
			mapManager = GameObject.Find ("MapManager");
		}
		if (map == null && GameObject.Find ("存档物体").transform.Find (mapName) != null)
			map = GameObject.Find ("存档物体").transform.Find (mapName).gameObject;
		if (ok) {
			GoMap ();
			ok = false;
		}
	}
	public virtual void GoMap(){
		// A map with no children has not been generated yet, so it is sized and built first. Entry
		// side 1 or 2 asks for a horizontal entry and any other side for a vertical one.
		if (map.transform.childCount == 0) {
			map.GetComponent<RandomBamboo> ().SetSize ();
			if (direction == 1 || direction == 2)
				map.GetComponent<RandomBamboo> ().entryD = 0;
			else
				map.GetComponent<RandomBamboo> ().entryD = 1;
			map.GetComponent<RandomBamboo> ().StartCreat ();
			map.GetComponent<RandomBamboo> ().SetPlayerCoordinate (direction);
		}
		// This deactivates the old map before the new one is activated.
		mapManager.GetComponent<MapManagerr>().ChangeNowMap(map);
		map.SetActive (true);
		if (IsBigMap) {
			map.GetComponent<RandomWorld>().SetPlayerWorldCoordinate (coordinate);
		} else {
			map.GetComponent<RandomBamboo>().SetPlayerCoordinate(direction);
		}
	}

	public void OnTriggerStay2D(Collider2D collision){
		if (collision.name == "Player") {
			ok = true;
		}
	}
}
