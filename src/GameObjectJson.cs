/*
 * Serializable snapshot of one game object: its prefab path, name, transform, parent name, active
 * flag and component data, plus child snapshots of the same type, so a whole hierarchy nests
 * recursively.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameObjectJson
{
    //预制体
    public string prefabPath;
    public string name;
    public TransformData transform;
    public string parent="";
    public bool active = true;

    public List<ComponentJson> components = new List<ComponentJson>();
    public List<GameObjectJson> childs = new List<GameObjectJson>();
}
