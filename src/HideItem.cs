/*
 * HideItem reveals a hidden child named "item" when the player stands in its trigger and presses
 * the A key. Entering or leaving the trigger sets the player's Move.situation to 1 or 0. On
 * reveal, the item's circle colliders stay off for one second. ActiveItem then turns them back on
 * and disables this object's box collider.
 */
using UnityEngine;

public class HideItem : MonoBehaviour
{
    private GameObject item;
    private bool playerInside;
    private GameObject player;
    private void Start()
    {
        item = transform.Find("item").gameObject;
    }

    private void Update()
    {
        // Searched again if the child has been removed.
        if (item == null)
        {
            item = transform.Find("item").gameObject;
        }

        // playerInside and player are set together on enter, so player is non-null whenever
        // playerInside is true.
        if (playerInside && player.GetComponent<Move>().AKey())
        {
            // The item's colliders are disabled right away and turned back on one second later.
            // This gives the reveal a moment before the item's own triggers can fire.
            item.SetActive(true);
            foreach (Transform child in item.transform)
            {
                if (child.GetComponent<CircleCollider2D>() != null)
                {
                    child.GetComponent<CircleCollider2D>().enabled = false;
                }
            }
            // Invoke schedules by method name, so renaming ActiveItem breaks this call.
            Invoke("ActiveItem", 1);
            player.GetComponent<Move>().situation = 0;
        }
    }

    void ActiveItem()
    {
        foreach (Transform child in item.transform)
        {
            if (child.GetComponent<CircleCollider2D>() != null)
            {
                child.GetComponent<CircleCollider2D>().enabled = true;
            }
        }

        // With the box collider off, this hiding spot stops reacting to the player.
        GetComponent<BoxCollider2D>().enabled = false;

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "Player")
        {
            playerInside = true;
            player = collision.gameObject;
            // Requires the object named "Player" to have a Move component.
            player.GetComponent<Move>().situation = 1;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "Player")
        {
            playerInside = false;
            // Clearing the player together with the flag keeps the rule that player is set
            // whenever playerInside is true.
            collision.GetComponent<Move>().situation = 0;
            player = null;
        }
    }
}
