/*
 * Each frame this removes its object, either when the attached Attribute reports dead or once
 * appearTime seconds have passed. On death it first rolls each entry of dropItem against its
 * chance in dropRange and spawns the winners at this position. One-of-a-kind items are skipped if
 * the player already has them in the bag, skill bag, weapon slots, equipment or skill panel. Each
 * spawned drop becomes a child of the current map, and the object's first child can be detached
 * and shown before the object itself is removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public GameObject[] dropItem;
    /// <summary>
    /// Percent chance for the dropItem entry with the same index, so it needs at least as many
    /// entries as dropItem. Random.Range(0,100) gives 0 to 99, so 30 drops about 30 times in 100, 0
    /// never drops and 100 always does.
    /// </summary>
    public int[] dropRange;
    public bool activeChild;

    public bool activeEnemyNearPlayer;

    /// <summary>
    /// Seconds before timed removal; zero or less turns timed removal off.
    /// </summary>
    public float appearTime;

    private float appearTimer;

    void Update()
    {
        if (GetComponent<Attribute>() != null && GetComponent<Attribute>().dead)
        {
            DropItem();

            if(activeChild)
            {
                ActiveChild();
            }
            Destroy(gameObject);
        }

        if (appearTime > 0)
        {
            // The timer is checked before it is advanced, so removal happens on the first frame
            // after the summed time reaches appearTime.
            if (appearTimer >= appearTime)
            {
                Destroy(gameObject);
                return;
            }    
        }

        if (appearTime > 0)
        {
            appearTimer += Time.deltaTime;
        }
    }

    void DropItem()
    {
        GameObject player=GameManager._instance.GetPlayer();

        // Ids of items the player already holds, gathered here so that justOne drops can be
        // refused further down.
        List<int> weaponItems = new List<int>();
        for (int i=0;i<player.transform.Find("Weapon").childCount;i++)
        {
            Transform item = player.transform.Find("Weapon").GetChild(i);
            weaponItems.Add(item.GetComponent<Weapon>().item.id);
        }

        List<int> equipItems = new List<int>();
        Equip[] equips=player.transform.GetComponentsInChildren<Equip>();
        for (int i =0;i<equips.Length;i++)
        {
            equipItems.Add(equips[i].equipItem.id);
        }

        List<int> skillitems = new List<int>();
        Knapsack skills = UISkillManeger._instance.uiSkillKnapsack;
        for (int i = 0; i < skills.items.Count; i++)
        {
            if (skills.items[i]!= null)
            {
                skillitems.Add(skills.items[i].id);
            }
               
        }

        for (int i=0;i<dropItem.Length;i++)
        {
            if(Random.Range(0,100)<dropRange[i])
            {
                if (dropItem[i].GetComponent<ItemOnWorld>() != null)
                {
                    Item _item = dropItem[i].GetComponent<ItemOnWorld>().thisitem;
                    // A justOne item drops only if the player holds none of it anywhere; items of
                    // type 异能 are looked up in the skills knapsack instead of the bag.
                    if (_item.justOne)
                    {
                        Knapsack bag = GameManager._instance.GetPlayer().GetComponent<Player>().bag;
                        if (_item.itemTape == ItemTape.异能)
                        {
                            bag = GameManager._instance.GetPlayer().GetComponent<Player>().skills;
                        }

                        if (bag.GetItemNum(_item.id) >= 1 ||
                            weaponItems.Contains(_item.id) ||
                            equipItems.Contains(_item.id)||
                            skillitems.Contains(_item.id))
                        {
                            continue;
                        }
                    }
                }

                GameObject drop=Instantiate(dropItem[i],transform.position,Quaternion.identity);
                //掉落的物体作为当前地图的子物体
                GameObject nowMap = GameObject.Find("MapManager").GetComponent<MapManagerr>().nowMap;
                if (nowMap != null)
                {
                    drop.transform.SetParent(nowMap.transform);
                }

                // A spawned enemy is flagged as near the player only when activeEnemyNearPlayer is
                // set on this object.
                if (drop.GetComponent<EnemyAi>() != null && activeEnemyNearPlayer)
                {
                    drop.GetComponent<EnemyAi>().nearPlayer = true;
                }
            }
        }
    }

    void ActiveChild()
    {
        // Only the first child is used; moving it to this object's parent keeps it alive after
        // this object is destroyed.
        GameObject child = transform.GetChild(0).gameObject;
        child.transform.SetParent(transform.parent);
        child.SetActive(true);
    }
}
