/*
 * Forwards Resurrection to the Move component on the parent object, so the parent must have one.
 */
using UnityEngine;

public class ResurrectionTips : MonoBehaviour
{
    /// <summary>
    /// 死而复生
    /// </summary>
    public void Resurrection()
    {
        transform.parent.GetComponent<Move>().Resurrection();
    }
}
