using UnityEngine;

public class PrefabInfo : MonoBehaviour
{
    [TextArea]
    public string path;
    public bool destroyAllChild;

    /// <summary>
    /// Only stored here; how it is used depends on the reader.
    /// </summary>
    public Component[] saveComponents;
    public bool SaveChild = true;
}
