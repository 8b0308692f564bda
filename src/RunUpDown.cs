/*
 * Shifts the player's local position up or down by v along Y, and does nothing when GameManager
 * returns no player.
 */
using UnityEngine;

public class RunUpDown : MonoBehaviour
{
    Transform player;
    public void RunUp(float v)
    {
        if (GameManager._instance.GetPlayer() != null)
        {
            player = GameManager._instance.GetPlayer().transform;
            // localPosition is relative to the player's parent, so the shift happens in the
            // parent's space.
            player.localPosition += new Vector3(0, v, 0);
        }

    }
    public void RunDown(float v)
    {
       GameObject p = GameManager._instance.GetPlayer();
        if (p != null)
        {
            player = p.transform;
            player.localPosition -= new Vector3(0, v, 0);
        }

    }
}
