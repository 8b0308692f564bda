/*
 * Stores a Vector3 array as a list of Vector3Json and converts it back element by element, keeping
 * the order.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Vector3ArrayData 
{
    public List<Vector3Json> vector3s=new List<Vector3Json>();

    public static Vector3ArrayData ToData(Vector3[] v3s)
    {
        Vector3ArrayData data=new Vector3ArrayData();
        foreach(var vector3 in v3s)
        {
            data.vector3s.Add(Vector3Json.ToJson(vector3));
        }

        return data;
    }

    /// <summary>
    /// An empty list gives an empty array.
    /// </summary>
    public static Vector3[] ToVector3Array(Vector3ArrayData v3sd)
    {
        List<Vector3> v3s=new List<Vector3>();
        foreach(var v3 in v3sd.vector3s)
        {
            v3s.Add(Vector3Json.ToVector3(v3));
        }

        return v3s.ToArray();
    }
}
