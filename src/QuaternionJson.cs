/*
 * Holds the four components of a Quaternion in plain fields so it can sit in serializable classes.
 * Both conversions copy x, y, z and w unchanged, with no normalising.
 */
using UnityEngine;

[System.Serializable]
public class QuaternionJson
{
    public float x, y, z, w;

    public static QuaternionJson ToJson(Quaternion q)
    {
        QuaternionJson qj = new QuaternionJson();
        qj.x = q.x;
        qj.y = q.y;
        qj.z = q.z;
        qj.w = q.w;

        return qj;
    }

    public static Quaternion ToQuaternion(QuaternionJson qj)
    {
        Quaternion q = new Quaternion();
        q.x = qj.x;
        q.y = qj.y;
        q.z = qj.z;
        q.w = qj.w;

        return q;
    }

}
