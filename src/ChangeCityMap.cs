/*
 * Enters a city map, generating it on first entry, then shows its name and places the player at
 * the world origin.
 */
using UnityEngine;

public class ChangeCityMap : ChangeMap {

    public override void GoMap()
    {
        // A map with no children counts as not yet generated, so CreatCity runs only while it has
        // none.
        if (map.transform.childCount == 0)
        {
            map.GetComponent<RandomCity>().CreatCity();
        }
        mapManager.GetComponent<MapManagerr>().ChangeNowMap(map);
        map.SetActive(true);

        map.GetComponent<RandomCity>().DispalyName();

        GameManager._instance.GetPlayer().transform.position = new Vector3(0, 0, 0);
    }
}
