/*
 * Makes one child Image of this object visible at a time. The child at position index - 1 gets
 * alpha 1 and every other child gets alpha 0; index is reset to 1 on each enable and changed
 * through ChangeIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIndex : MonoBehaviour
{
    public int index = 1;

    void OnEnable()
    {
        index = 1;
        RefreshTransparency();
    }
    public void RefreshTransparency()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Image child = transform.GetChild(i).GetComponent<Image>();
            Color c = child.color;
            // index is 1-based: with index 2, only child 1 becomes opaque, and an index of 0 hides
            // every child.
            if (i + 1 == index)
            {
                child.color = new Color(c.r, c.g, c.b, 1);
            }
            else
            {
                child.color = new Color(c.r, c.g, c.b, 0);
            }
        }
    }
    public void ChangeIndex(int i)
    {
        index = i;
        RefreshTransparency();
    }
}
