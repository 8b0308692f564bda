/*
 * Shows the weapon slots and unloads weapons. RefreshWeapon draws child i from weapon slot i and
 * sets each item's index to its slot. UnloadWeapon moves a slot's weapon back into the bag,
 * updates the WeaponManager, and switches weapons if the removed one was being held.
 */
using UnityEngine;
using UnityEngine.UI;

public class KnapsackWeaponPanel : MonoBehaviour
{
    public Knapsack playerWeaponBag;
    public Knapsack playerBag;
    public GameObject knapsackPanel;
    public WeaponManager weaponManager;

    //获取背包
    void GetBag()
    {
        // References are filled once from the player; values set in the Inspector are kept.
        if (GameManager._instance.GetPlayer() != null)
        {
            if (playerBag == null)
            {
                playerBag = GameManager._instance.GetPlayer().GetComponent<Player>().bag;
            }

            if (playerWeaponBag == null)
            {
                playerWeaponBag = GameManager._instance.GetPlayer().GetComponent<Player>().weapons;
            }
        }
    }
    //刷新武器栏
    public void RefreshWeapon()
    {
        GetBag();
        for (int i = 0; i < playerWeaponBag.items.Count; i++)
        {
            if (playerWeaponBag.items[i] != null)
            {
                // Each refresh overwrites the item's index with its weapon slot number.
                Item item = playerWeaponBag.items[i];
                GetComponent<ItemLevelSprite>().ChangeSprite(transform.GetChild(i).gameObject, item.quality);
                transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                //设置图片
                transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = item.image;
                //设置坐标
                playerWeaponBag.items[i].index = i;
            }
            else
            {
                GetComponent<ItemLevelSprite>().BackSprite(transform.GetChild(i).gameObject);
                transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    //卸载武器
    public void UnloadWeapon(int index)
    {
        // Unloading is refused when the Weapon node has exactly one child, so the player is never
        // left without a weapon.
        GameObject player = GameObject.Find("Player");
        //如果只有一把武器就不能卸载。
        if (player.transform.Find("Weapon").childCount == 1)
        {
            return;
        }

        //获取武器动态父物体下的所有武器。
        Weapon[] weaponsScript = player.transform.Find("Weapon").GetComponentsInChildren<Weapon>();

        //记录要删除的武器信息。
        Item item = playerWeaponBag.items[index];
        //判断当前是不是要卸下的武器。
        bool isCurrentWeapon = false;
        //遍历武器动态父物体获取要删除的武器。
        for (int i = 0; i < weaponsScript.Length; i++)
        {
            // A match needs both the same id and an active object, which marks the weapon being
            // held.
            if (weaponsScript[i].item.id == item.id && weaponsScript[i].gameObject.activeSelf)
            {
                //如果要删除的武器是当前武器。
                isCurrentWeapon = true;
                break;
            }
        }

        //刷新武器ui。
        weaponManager.RemoveWeaponWithItem(item);
        //放回背包。
        playerBag.AddItem(item, 1, -1);
        //清除目标信息。
        playerWeaponBag.items[index] = null;

        //如果目标装备为当前装备的话则切换装备。
        if (isCurrentWeapon)
        {
            // Switches to the slot after the removed one; for example, removing slot 1 activates
            // slot 2.
            weaponManager.ActiveWeapon(index + 1);
        }

        //刷新武器栏
        RefreshWeapon();
        //刷新背包
        knapsackPanel.GetComponent<KnapsackItem>().RefreshItem();

    }

}
