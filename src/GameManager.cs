/*
 * GameManager keeps a single reachable instance that other scripts use to find the player object,
 * its bag and the sprite objects of its body, head, gear slots and weapons. The player reference
 * is found by the name "Player" in Awake and looked up again whenever it is null, both each frame
 * and on each GetPlayer call. The static helpers need no instance: most write small integer flags
 * (load, kills, level done, test data, pig mode, capsule item) to PlayerPrefs for other scenes to
 * read. Tips writes a message into the "UI提示" panel under the scene's "Canvas" and shows it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    #region 单例模式 和变量声明
    /// <summary>
    /// Set in Awake with no check, so if more than one GameManager exists, the last one to wake is
    /// the one everyone reaches.
    /// </summary>
    public static GameManager _instance;
    /// <summary>
    /// 玩家物体
    /// </summary>
    public GameObject player;

    private void Awake()
    {
        // 在 Awake()中创建单例模式
        _instance = this;
        player = GameObject.Find("Player");
    }

    private void Update()
    {
        // The player may be destroyed or spawned later than this object; a null reference is
        // searched for again by name every frame.
        if (player == null)
        {
            player = GameObject.Find("Player");
        }
    }
    #endregion
    /// <summary>
    /// 获取玩家物体
    /// </summary>
    public GameObject GetPlayer()
    {
        // Same lazy lookup as Update, so a caller running before the next Update still gets a
        // current player, or null if no object named "Player" exists.
        if (player == null)
        {
            player = GameObject.Find("Player");
        }
        return player;
    }

    /// <summary>
    /// 获取玩家背包信息
    /// </summary>
    public Knapsack GetPlayerKnapsack()
    {
        // Needs the player object to carry a Player component.
        return GetPlayer().GetComponent<Player>().bag;
    }

    /// <summary>
    /// 获取义体上所有图片，合成之后使用
    /// </summary>
    /// <param name="weapon">包含武器</param>
    /// <param name="basics">包含身体、脑袋</param>
    public GameObject[] GetPlayerAllSpriteGO(bool weapon = true, bool basics = true)
    {
        // Collects objects in a fixed order: head and body (when basics is true), then for each of
        // the three slot indices the head slot's first child and then the body slot's first child,
        // then every child of "Weapon".
        List<GameObject> go = new List<GameObject>();
        player = GetPlayer();
        if (basics)
        {
            // 脑袋身体
            go.Add(player.transform.Find("整体/脑袋").gameObject);
            go.Add(player.transform.Find("整体/身体").gameObject);
        }

        // Assumes "整体/脑袋" and "整体/身体" each have at least three child slots; a slot with no child
        // holds nothing and is skipped, and only its first child is taken.
        for (int i = 0; i < 3; i++)
        {
            GameObject head = player.transform.Find("整体/脑袋").GetChild(i).gameObject;
            if (head.transform.childCount != 0)
            {
                go.Add(head.transform.GetChild(0).gameObject);
            }
            //身体
            GameObject body = player.transform.Find("整体/身体").GetChild(i).gameObject;
            if (body.transform.childCount != 0)
            {
                go.Add(body.transform.GetChild(0).gameObject);
            }
        }
        if (weapon)
        {
            // 武器
            Transform weapon_T = player.transform.Find("Weapon");
            for (int i = 0; i < weapon_T.childCount; i++)
            {
                go.Add(weapon_T.GetChild(i).gameObject);
            }
        }

        // Empty when basics and weapon are false and no slot holds a child.
        return go.ToArray();
    }

    /// <summary>
    /// 开启加载标记
    /// </summary>
    public static void OpenLoad()
    {
        PlayerPrefs.SetInt("Load", 1);
    }

    public static void CloseLoad()
    {
        PlayerPrefs.SetInt("Load", 0);
    }

    /// <summary>
    /// 重置击杀数
    /// </summary>
    public static void ResetKill()
    {
        PlayerPrefs.SetInt("kill", 0);
    }

    /// <summary>
    /// 补充游戏测试数据
    /// </summary>
    public static void AddTestData()
    {
        PlayerPrefs.SetInt("NB", 1);
    }

    /// <summary>
    /// 关卡完成
    /// </summary>
    public static void WorldOK()
    {
        PlayerPrefs.SetInt("WorldOK", 1);
    }
    /// <summary>
    /// 关卡失败
    /// </summary>
    public static void ResetWorldOK()
    {
        PlayerPrefs.SetInt("WorldOK", 0);
    }
    /// <summary>
    /// Needs an active object named "Canvas" with a child "UI提示" that holds "BG/提示" with a Text;
    /// the panel is only switched on here.
    /// </summary>
    public static void Tips(string text)
    {
        Transform uiTips = GameObject.Find("Canvas").transform.Find("UI提示");
        uiTips.Find("BG/提示").GetComponent<Text>().text = text;
        uiTips.gameObject.SetActive(true);
    }

    public static void OpenPigMode()
    {
        PlayerPrefs.SetInt("PigMode", 1);
    }

    public static void ClosePigMode()
    {
        PlayerPrefs.SetInt("PigMode", 0);
    }

    // 胶囊盲盒数据记录
    public static void SetCapsuleBinItem(int id, int num)
    {
        PlayerPrefs.SetInt("CapsuleBinItemID", id);
        PlayerPrefs.SetInt("CapsuleBinItemNum", num);
    }

    /// <summary>
    /// The two ints come back as the float x (id) and y (count); both are 0 if nothing was stored.
    /// Floats keep integers exactly only up to 16,777,216.
    /// </summary>
    public static Vector2 GetCapsuleBinItem()
    {
        int id = PlayerPrefs.GetInt("CapsuleBinItemID", 0);
        int num = PlayerPrefs.GetInt("CapsuleBinItemNum", 0);

        return new Vector2(id, num);
    }
}
