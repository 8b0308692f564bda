/*
 * Sets the sprite's sorting order every frame so that objects lower on screen draw in front. By
 * default the order is -y*100, so y 1.5 gives -150. The flags are checked in order parentUP,
 * IsPlayerBody, IsWeapon, and the first one set decides. parentUP and IsWeapon add parentLayer to
 * another sprite's order.
 */
using UnityEngine;

public class AutoLayer : MonoBehaviour
{
    public int parentLayer = 1;

    SpriteRenderer sr;

    public bool parentUP;

    public bool IsPlayerBody;//是人物的身体部分

    public bool IsWeapon;//是武器


    void Start()
    {
        sr=GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (parentUP)
        {
            int parentOrder=transform.parent.parent.GetComponent<SpriteRenderer>().sortingOrder;

            sr.sortingOrder= parentOrder + this.parentLayer;
        
            return;
        }

        if(IsPlayerBody)
        {
            float y =transform.parent.Find("脑袋").position.y;
            // Every part with this flag uses the head's height, so the whole body sorts as one
            // unit.
            sr.sortingOrder =(int)(-y*100);
            return;

        }

        if(IsWeapon)
        {
            int parentOrder =GameManager._instance.GetPlayer().transform.Find("整体/脑袋").GetComponent<SpriteRenderer>().sortingOrder;

            sr.sortingOrder= parentOrder + this.parentLayer;
            return;
        }


        // The factor 100 keeps small height differences apart once the cast to int cuts off the
        // fraction.
        sr.sortingOrder=(int)(-transform.position.y*100);
    }
}
