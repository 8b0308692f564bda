using UnityEngine;

/// <summary>
/// Hidden pickup: pressing the A key inside the trigger reveals the child named item, and it can
/// only happen once.
/// </summary>
public class HideItem : MonoBehaviour
{
    private GameObject item;
    private bool ok;
    private GameObject player;
    private void Start()
    {
        item = transform.Find("item").gameObject;
    }

    private void Update()
    {
        if (item == null)
        {
            item = transform.Find("item").gameObject;
        }

        // ok and player are set together on enter, so player is non-null whenever ok is true.
        if (ok && player.GetComponent<Move>().AKey())
        {
            item.SetActive(true);
            foreach (Transform i in item.transform)
            {
                if (i.GetComponent<CircleCollider2D>() != null)
                {
                    // The colliders stay off for one second so the revealed items cannot be picked
                    // up in the same instant.
                    i.GetComponent<CircleCollider2D>().enabled = false;
                }
            }
            Invoke("ActiveItem", 1);
            player.GetComponent<Move>().situation = 0;
        }
    }

    void ActiveItem()
    {
        foreach (Transform i in item.transform)
        {
            if (i.GetComponent<CircleCollider2D>() != null)
            {
                i.GetComponent<CircleCollider2D>().enabled = true;
            }
        }

        // Turning off the trigger stops the reveal from running again.
        GetComponent<BoxCollider2D>().enabled = false;

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "Player")
        {
            ok = true;
            player = collision.gameObject;
            player.GetComponent<Move>().situation = 1;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "Player")
        {
            ok = false;
            collision.GetComponent<Move>().situation = 0;
            player = null;
        }
    }
}
