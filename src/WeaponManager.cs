/*
 * Shows the current weapon's icon and bullet count for the player's weapons, which are children of
 * the object named Weapon, with the first active child taken as current. Update polls the child
 * count and reruns RefreshIcon when it changes, which also refreshes the bullet panel.
 * ChangeWeapon, ActiveWeapon and RemoveWeaponWithItem change which child is active or present.
 * Each Weapon's Start also calls Start here.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponManager : MonoBehaviour
{
    public static WeaponManager _instance;
    private int weaponOldCount;

    private void Awake()
    {
        // The last manager to wake replaces the static reference that Weapon uses.
        _instance = this;
    }

    private Transform playerWeapons;

    public GameObject bullet;

    public void Start()
    {
        // Start runs both from Unity and from each Weapon.Start, so the lookup happens only once.
        if (playerWeapons == null)
        {
            playerWeapons = GameObject.Find("Weapon").transform;
        }

        // Recorded so that Update refreshes only when a weapon is added or removed.
        weaponOldCount = playerWeapons.childCount;
        RefreshIcon();
    }

    /// <summary>
    /// 根据当前武器刷新存储栏
    /// </summary>
    public void RefreshBullet()
    {
        if (GetNowWeaponIndex() == -1)
        {
            bullet.SetActive(false);
            return;
        }

        if (playerWeapons.childCount == 0) return;

        Weapon nowWeapon = playerWeapons.GetChild(GetNowWeaponIndex()).GetComponent<Weapon>();

        if (nowWeapon.bullet != null)
        {
            bullet.SetActive(true);
            bullet.transform.GetChild(0).GetComponent<Image>().sprite = nowWeapon.bullet.image;
        }
        else
        {
            bullet.SetActive(false);
        }
    }


    private void Update()
    {
        if (playerWeapons == null)
        {
            playerWeapons = GameObject.Find("Weapon").transform;
        }

        // The count is redrawn every frame while the bullet panel shows. The panel is active only
        // when the current weapon has a bullet item; with none active, RefreshIcon below hides it.
        if (bullet.activeSelf && GetNowWeaponIndex() != -1)
        {
            int num = playerWeapons.GetChild(GetNowWeaponIndex()).GetComponent<Weapon>().GetBulletNum();
            bullet.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = num.ToString();
        }

        if (weaponOldCount != playerWeapons.childCount)
        {
            weaponOldCount = playerWeapons.childCount;
            RefreshIcon();
        }
    }


    /// <summary>
    /// 切换武器
    /// </summary>
    public void ChangeWeapon()
    {
        // Needs an active weapon, at least two weapons and no attack in progress. Cycles forward
        // with wrap: with three weapons and index 2 active, index 0 comes next.
        if (GetNowWeaponIndex() == -1 || playerWeapons.childCount == 1)
        {
            return;
        }

        if (playerWeapons.GetChild(GetNowWeaponIndex()).GetComponent<Weapon>().attackStage != 0)
        {
            return;
        }

        int nowI = GetNowWeaponIndex();

        playerWeapons.GetChild(nowI).gameObject.SetActive(false);
        GameObject player = GameObject.Find("Player");

        if (nowI != playerWeapons.childCount - 1)
        {
            GameObject g = playerWeapons.GetChild(nowI + 1).gameObject;
            g.SetActive(true);
            // Move keeps its own weapon reference, so it is repointed to the newly active one.
            player.GetComponent<Move>().weapon = g.GetComponent<Weapon>();
        }
        else
        {
            GameObject g = playerWeapons.GetChild(0).gameObject;
            g.SetActive(true);
            player.GetComponent<Move>().weapon = g.GetComponent<Weapon>();
        }

        RefreshIcon();
    }

    /// <summary>
    /// 刷新武器图标
    /// </summary>
    public void RefreshIcon()
    {
        if (GetNowWeaponIndex() == -1)
        {
            RefreshBullet();
            return;
        }

        Sprite sp = playerWeapons.GetChild(GetNowWeaponIndex()).GetComponent<Weapon>().item.image;
        GetComponent<Image>().sprite = sp;
        RefreshBullet();
    }

    /// <summary>
    /// 得到正在使用的武器
    /// </summary>
    /// <returns></returns>
    private int GetNowWeaponIndex()
    {
        // The first active child wins; ActiveWeapon does not deactivate the others, so with two
        // active the lower index is current.
        for (int i = 0; i < playerWeapons.childCount; i++)
        {
            if (playerWeapons.GetChild(i).gameObject.activeSelf == true)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// 激活指定武器
    /// </summary>
    /// <param name="index">武器索引</param>
    public void ActiveWeapon(int index = 0)
    {
        if (playerWeapons.transform.childCount < 1)
        {
            return;
        }

        // An out-of-range index falls back to the first weapon: index 5 with three weapons
        // activates index 0.
        if (index >= playerWeapons.transform.childCount)
        {
            playerWeapons.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            playerWeapons.transform.GetChild(index).gameObject.SetActive(true);
        }

        RefreshIcon();
    }

    /// <summary>
    /// 武器栏中减少武器通过物品对象
    /// </summary>
    /// <param name="item"></param>
    public void RemoveWeaponWithItem(Item item)
    {
        int count = playerWeapons.childCount;
        for (int i = 0; i < count; i++)
        {
            if (playerWeapons.GetChild(i).GetComponent<Weapon>().item.id == item.id)
            {
                // DestroyImmediate lowers childCount at once, so the next Update sees the new
                // count and refreshes. Only the first match is removed, and no other weapon is
                // activated in its place.
                DestroyImmediate(playerWeapons.GetChild(i).gameObject);
                return;
            }
        }
    }
}
