/*
 * Tracks the current map. ChangeNowMap deactivates the old map before replacing it, and GetNowMap
 * returns the last entry of mapList, or nowMap while that list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManagerr : MonoBehaviour {
	public GameObject nowMap;
	private List<GameObject> mapList = new List<GameObject>();

	public void ChangeNowMap(GameObject map){
		nowMap.SetActive (false);
		nowMap = map;
	}
	public void CloseNowMap(){
	
	}
	public GameObject GetNowMap(){
		if (mapList.Count == 0)
			return nowMap;
		return mapList [mapList.Count-1];
	}
}
