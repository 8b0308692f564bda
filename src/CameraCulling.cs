/*
 * Shows the sprite of each static object while its collider is inside this object's trigger and
 * hides it again on exit; objects that are not static or have no SpriteRenderer are ignored.
 */
using UnityEngine;

public class CameraCulling : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        print("进入");
        if (collision.gameObject.isStatic && collision.GetComponent<SpriteRenderer>() != null)
        {
            print(collision.gameObject.name);
            collision.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.isStatic && collision.GetComponent<SpriteRenderer>() != null)
        {
            collision.GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
