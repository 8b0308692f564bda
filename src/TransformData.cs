/*
 * Stores a Transform's world position, world rotation and local scale, and SetTransform writes
 * those same three values back onto a Transform.
 */
using UnityEngine;

[System.Serializable]
public class TransformData
{
    public Vector3Json position;

    public QuaternionJson rotation;

    public Vector3Json scale;

    public static TransformData ToData(Transform t)
    {
        TransformData td = new TransformData();
        td.position = Vector3Json.ToJson(t.position);
        td.rotation = QuaternionJson.ToJson(t.rotation);
        // Scale is local while position and rotation are world values, so restoring under a parent
        // with a different scale gives a different world size.
        td.scale = Vector3Json.ToJson(t.localScale);

        return td;
    }

    public static void SetTransform(Transform t, TransformData td)
    {
        t.position = Vector3Json.ToVector3(td.position);
        t.rotation = QuaternionJson.ToQuaternion(td.rotation);
        t.localScale = Vector3Json.ToVector3(td.scale);
    }
}
