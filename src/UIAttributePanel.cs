/*
 * Fills an attribute panel with the player's stats each time it is enabled. It finds the list
 * under "Panel/属性", writes a labelled text per child found by name from the player's Attribute and
 * Move components, and shows a combined strength score. The player is fetched from GameManager on
 * every refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAttributePanel : MonoBehaviour
{
    Transform attributeList;
    Attribute pA;
    private void OnEnable()
    {
        // attributeList must be set before RefreshPanel runs, so this lookup comes first.
        attributeList = transform.Find("Panel/属性");
        RefreshPanel();
    }

	/// <summary>
	/// Public so other code can redraw after stats change, but only after OnEnable has set
	/// attributeList.
	/// </summary>
	public void RefreshPanel()
    {
        #region 角色基础属性
        //获取角色
        GameObject player = GameManager._instance.GetPlayer();
        //玩家的Attribute
        pA = player.GetComponent<Attribute>();


        string eName = GameManager._instance.GetPlayer().GetComponent<Player>().evoName;
        //进化名称                
        transform.Find("进化称号").GetComponent<Text>().text = eName;
        
        int level = GameManager._instance.GetPlayer().GetComponent<Player>().nowLevel;
        //等级
        transform.Find("等级").GetComponent<Text>().text =
            "Lv." + level;

        Transform shuxing = attributeList.Find("生命值");
        //生命值
        shuxing.GetComponent<Text>().text =
            "生命值：" + pA.MHP;

        shuxing = attributeList.Find("异能值");
        //异能值
        shuxing.GetComponent<Text>().text =
            "异能值：" + pA.MAP;

        shuxing = attributeList.Find("精神力");
        //精神力
        shuxing.GetComponent<Text>().text =
            "精神力：" + pA.MPV;

        shuxing = attributeList.Find("腕力");
        //攻击力
        shuxing.GetComponent<Text>().text =
            "腕     力：" + pA.WS;

        shuxing = attributeList.Find("硬度");
        //防御力
        shuxing.GetComponent<Text>().text =
            "硬     度：" + pA.DP;

        shuxing = attributeList.Find("智力");
        //智力
        shuxing.GetComponent<Text>().text =
            "智     力：" + pA.IQ;

        shuxing = attributeList.Find("暴击率");
        //暴击率
        shuxing.GetComponent<Text>().text =
            "暴击率：" + pA.CP + "%";

        shuxing = attributeList.Find("闪避率");
        //闪避率
        shuxing.GetComponent<Text>().text =
            "闪避率：" + pA.MP + "%";

        float speed = GameManager._instance.GetPlayer().GetComponent<Move>().Speed;
        shuxing = attributeList.Find("移动速度");
        //移动速度
        shuxing.GetComponent<Text>().text =
            "移动速度：" + speed;

        #endregion

        #region 角色附加属性
        // These extra values come from Move, not Attribute.
        shuxing = attributeList.Find("复活次数");
        //复活次数
        shuxing.GetComponent<Text>().text =
            "复活剩余：" + player.GetComponent<Move>().canResurrectionTimes;
        shuxing = attributeList.Find("生命偷取");
        //生命偷取
        shuxing.GetComponent<Text>().text =
            "生命偷取：" + player.GetComponent<Move>().lifeSteal + "%";
        shuxing = attributeList.Find("负重上限");
        //负重上限
        shuxing.GetComponent<Text>().text =
            "负重上限：" + player.GetComponent<Move>().weightBearing;
        shuxing = attributeList.Find("进化加成");
        //进化加成
        shuxing.GetComponent<Text>().text =
            "进化加成：" + player.GetComponent<Move>().expAddition + "%";
        shuxing = attributeList.Find("幸运");
        //幸运
        shuxing.GetComponent<Text>().text =
            "幸     运：" + player.GetComponent<Move>().lucky;
        #endregion
        // Integer math, so MHP/5 and SP/5 truncate; e.g. MHP 500, MAP 100, MPV 2, SP 0, WS 10, DP
        // 5, IQ 3, CP 10, MP 5, MS 0 give 100+200+30+0+150+75+30+20+10+0 = 615.
        int zhqd =pA.MHP / 5 + pA.MAP * 2+ pA.MPV * 15 + pA.SP/5 + pA.WS * 15 + pA.DP * 15
            + pA.IQ * 10 + pA.CP * 2 + pA.MP * 2 + pA.MS;
        transform.Find("综合强度").GetComponent<Text>().text =
            "强度：" + zhqd;
    }
}
