/*
 * Holds a vector's x, y and z in plain fields so it can be stored, and converts back to a Vector3
 * or a Vector2.
 */
using UnityEngine;

[System.Serializable]
public class Vector3Json
{
    public float x, y, z;
    public bool v2;//是否是v2

    public static Vector3Json ToJson(Vector3 v3)
    {
        Vector3Json v3j = new Vector3Json();
        v3j.x = v3.x;
        v3j.y = v3.y;
        v3j.z = v3.z;

        return v3j;
    }

    public static Vector3 ToVector3(Vector3Json v3j)
    {
        Vector3 v3 = new Vector3();
        v3.x = v3j.x; v3.y = v3j.y; v3.z = v3j.z;

        return v3;
    }

    /// <summary>
    /// z is dropped, so (1, 2, 3) becomes (1, 2).
    /// </summary>
    public static Vector2 ToVector2(Vector3Json v3j)
    {
        Vector2 v2 = new Vector2();
        v2.x = v3j.x; v2.y = v3j.y;

        return v2;
    }
}
