using UnityEngine;

public class MapObjectInfo : MonoBehaviour
{
    /// <summary>
    /// Hides Object.name on this component.
    /// </summary>
    public string name;
    public int x, y;
}
