using UnityEngine;

public class TransparentForest : MonoBehaviour
{
    /// <summary>
    /// The transparentForest flag on Move keeps alpha from dropping again every frame while staying
    /// inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name == "Player")
        {
            if (!collision.GetComponent<Move>().transparentForest)
            {
                SpriteRenderer[] sprs = collision.transform.Find("整体/身体").GetComponentsInChildren<SpriteRenderer>();
                for (int i = 0; i < sprs.Length; i++)
                {
                    // Subtracting 0.3 alpha each time; exit adds the same amount, so the pair must
                    // stay balanced.
                    sprs[i].color -= new Color(0f, 0f, 0f, 0.3f);
                }
                collision.GetComponent<Move>().transparentForest = true;
            }   
        }
    }
    /// <summary>
    /// Overlapping forests share one flag, so leaving any one of them restores full alpha even
    /// inside another.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "Player")
        {
            if (collision.GetComponent<Move>().transparentForest)
            {
                SpriteRenderer[] sprs = collision.transform.Find("整体/身体").GetComponentsInChildren<SpriteRenderer>();
                for (int i = 0; i < sprs.Length; i++)
                {
                    sprs[i].color += new Color(0f, 0f, 0f, 0.3f);
                }
                collision.GetComponent<Move>().transparentForest = false;
            }
        }
    }
}
