/*
 * Holds the player's inventories and evolution progress. AddExp adds Move's expAddition percent
 * bonus, then adds experience one point at a time and calls UpLevel whenever nowExp reaches
 * maxExp. UpLevel adds per-level table differences to the Attribute stats and refreshes derived
 * values. At level 3 it rolls an evolution branch that replaces talent. From level 2 through 9 it
 * opens feature selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public Knapsack bag;
    public Knapsack equips;
    public Knapsack weapons;//武器背包
    //角色信息
    //等级经验面板
    public Knapsack skills;//技能
    public Knapsack features;//特性
    public int nowLevel;
    public int nowExp;
    /// <summary>
    /// Indexed by level. UpLevel reads index nowLevel - 1 up to maxLevel, and levelExp up to
    /// maxLevel, so each array needs at least maxLevel + 1 entries.
    /// </summary>
    public int[] levelExp;//每个等级所需的经验
    public int[] levelHP;
    public int[] levelAP;
    public int[] levelWS;
    public int[] levelDP;
    public int[] levelIQ;
    public int[] levelMPV;
    public int maxLevel=3;//最高进化等级
    /// <summary>
    /// With the default of 1, the first experience point at level 0 triggers a level-up.
    /// </summary>
    public int maxExp=1;//当前最高经验

    ExpStrip expStrip;

    [Header("进化点数")]
    public int evolution;//到达rank3时的点数
    public int[] evolutions;//各rank进化点数加成

    public int[] talent=new int[7] { 0,0,0,0,0,0,0};//天赋分布
    public int[] additionLevel = new int[7] { 0, 0, 0, 0, 0, 0, 0 }; //进化路线分支
    public int[] addition = new int[7] { 0, 0, 0, 0, 0, 0, 0 };//加成项
    public string evoName="普通人";
    private void Update()
    {
        if(expStrip==null)
        {
            // Looked up by name on each frame until found. AddExp calls into it, so it must be set
            // first.
            expStrip = GameObject.Find("ExpStrip").GetComponent<ExpStrip>();
        }
    }

    //增加进化度
    public void AddExp(int value)
    {
        if (nowLevel == maxLevel)
        {
            GetComponent<Attribute>().DisplayText(Color.white,"已达到最终进化",false);
            return;
        }
        string text;
        // The bonus is a truncated integer percent. For example, value 25 with expAddition 10
        // gives k = 2 and a total of 27. Value 5 gives k = 0, so the plain text is shown.
        if (value * GetComponent<Move>().expAddition / 100 != 0)
        {
            int k = value * GetComponent<Move>().expAddition / 100;
            value += k;
            text = "进化度+" + value + "(+" + k + ")";
        }
        else
        {
            text = "进化度+" + value;
        }
        GetComponent<Attribute>().DisplayText(Color.white, text, false);
        expStrip.ExpActive();
        // Adding one point at a time lets a single call cross several levels, because UpLevel sets
        // nowExp to 0 and the remaining points count toward the next level.
        for (int i = 0; i < value; i++)
        {
            nowExp++;
            if (nowExp>=maxExp&& nowLevel < maxLevel)
            {
                UpLevel();
            }
        }
    }
    public void UpLevel()
    {
        string text = "进化等级提升！";
        if(nowLevel+1==maxLevel)
        {
            text = "达到最终进化！";
        }
        GetComponent<Attribute>().DisplayText(Color.yellow, text,true);
        nowLevel++;
        if(nowLevel>=maxLevel)
        {
            nowLevel = maxLevel;
        }
        nowExp = 0;
        // At max level, nowExp and maxExp are both 1. Later points only raise nowExp, since the
        // level check stops further UpLevel calls.
        if (nowLevel == maxLevel)
        {
            nowExp = 1;
            maxExp = 1;
        }
        else
        {
            maxExp =levelExp[nowLevel+1];
        }
        // Each stat grows by this level's table value minus the last level's. For example, levelHP
        // {100, 150} adds 50 at level 1 to both MHP and inherent[0], then HP refills to MHP.
        GetComponent<Attribute>().MHP += levelHP[nowLevel] - levelHP[nowLevel - 1];
        GetComponent<Attribute>().HP = GetComponent<Attribute>().MHP;
        GetComponent<Attribute>().inherent[0] += levelHP[nowLevel] - levelHP[nowLevel - 1];

        GetComponent<Attribute>().MAP += levelAP[nowLevel] - levelAP[nowLevel - 1];
        GetComponent<Attribute>().AP = GetComponent<Attribute>().MAP;
        GetComponent<Attribute>().FluctuateAP(0);
        GetComponent<Attribute>().inherent[1] += levelAP[nowLevel] - levelAP[nowLevel - 1];
        GetComponent<Attribute>().inherent[2] += levelWS[nowLevel] - levelWS[nowLevel - 1];
        GetComponent<Attribute>().inherent[3] += levelDP[nowLevel] - levelDP[nowLevel - 1];
        GetComponent<Attribute>().inherent[4] += levelIQ[nowLevel] - levelIQ[nowLevel - 1];
        GetComponent<Attribute>().inherent[5] += levelMPV[nowLevel] - levelMPV[nowLevel - 1];

        GetComponent<Attribute>().RefreshAddition();

        evolution += evolutions[nowLevel];//进化点数加成
        //进化路线选择逻辑
        if (nowLevel == 1)
        {
            evoName = "进化者";
        }
        if (nowLevel == 3)
        {
            Attribute a = GetComponent<Attribute>();
            int total = a.IQ+a.WS+a.DP;//总属性
            
            // The brain chance is IQ*3/(IQ+WS+DP) as a percent. For example, IQ 10, WS 10, DP 10
            // gives 100. It drops by 15 per additionLevel[3] and is clamped to 0 to 80.
            float brainChance = (float)a.IQ*3 / total * 100f;
            if(additionLevel[3]>=1)
            {
                brainChance = brainChance - additionLevel[3] * 15;
            }
            if(brainChance<0)
            {
                brainChance = 0;
            }
            else if(brainChance>80)
            {
                brainChance = 80;
            }
            if (UnityEngine.Random.Range(0,100)<(int)brainChance)
            {
                evoName = "脑域进化者";
                talent = new int[7] {20,5,4,8, 50, 7,10};
            }
            else
            {
                evoName = "体域进化者";
                talent = new int[7] { 10, 1,8,20, 10, 1, 10};
            }
            // A second roll can override either branch. The base chance is 50 for the brain branch
            // and 30 for the body branch, plus 20 when additionLevel[1] is at least 1.
            int psychicChance = 0;
            if (evoName == "脑域进化者")
            {
                psychicChance = 50;
            }
            else
            {
                psychicChance = 30;
            }
            if (additionLevel[1] >= 1)
            {
                psychicChance += 20;
            }
            if(UnityEngine.Random.Range(0, 100)<psychicChance)
            {
                evoName = "异能进化者";
                talent = new int[7] { 8, 10,5, 12, 20, 20, 10};
            }
            
            StartCoroutine(tips("觉醒为" + evoName + "!"));
        }

        // Feature selection opens only for levels 2 through 9, so the first level-up skips it.
        if (nowLevel>=2&& nowLevel<10)
        {
            UIManager._instance.OpenFeatureSelect();
        }
    }
    IEnumerator tips(string text)
    {
        // The branch message appears half a second after the level-up text.
        yield return new WaitForSeconds(0.5f);
        GetComponent<Attribute>().DisplayText(Color.yellow, text,false);
    }
}
