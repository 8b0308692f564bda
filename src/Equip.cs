/*
 * A piece with hideHair sets the player's Move.hideHair and hides the first child under 整体/脑袋/发饰
 * while enabled, and shows it again when disabled. A 发饰 item enabled while that mark is set turns
 * itself off.
 */
using UnityEngine;

//装备道具类
public class Equip : MonoBehaviour
{
    public EquipTape equipTape;//装备类别
    public Vector2 playerPoint;//放置坐标
    public Item equipItem;//装备道具
    public bool hideHair;//隐藏发型
    private void OnEnable()
    {
        if (hideHair)
        {
            GameObject player=GameManager._instance.GetPlayer();
            player.GetComponent<Move>().hideHair = true;
            GameObject hair = null;
            // With no hair child there is nothing to hide, but the mark is still set.
            if (player.transform.Find("整体/脑袋/发饰").childCount > 0)
            {
                hair = player.transform.Find("整体/脑袋/发饰").GetChild(0).gameObject;
            }

            if (hair != null)
            {
                hair.SetActive(false);
            }
            
        }

        // Covers a hair piece equipped while a hiding piece is already on.
        if (equipItem.itemTape == ItemTape.发饰&& GameManager._instance.GetPlayer().GetComponent<Move>().hideHair)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (hideHair)
        {
            GameObject player=GameManager._instance.GetPlayer();
            player.GetComponent<Move>().hideHair = false;
            GameObject hair = null;
            if (player.transform.Find("整体/脑袋/发饰").childCount > 0)
            {
                hair = player.transform.Find("整体/脑袋/发饰").GetChild(0).gameObject;
            }

            if (hair != null)
            {
                hair.SetActive(true);
            }
        }
    }
}
