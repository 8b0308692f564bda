/*
 * Defines an item asset holding inventory data, armor points, stat bonuses, use effects, a
 * three-level skill and crafting inputs, plus a component that picks an icon background by
 * quality. Skill values sit in per-level arrays read at index skillLevel - 1, so AddSkillEXP,
 * SkillUP and the skill getters rely on skillLevel staying between 1 and 3. Armor points use -1 as
 * an unset marker that GetSP resolves to Msp; SetSP then changes them. SetItem copies another
 * item's values onto this one, and GetInjury also reads the player's MPV through GameManager.
 */
using UnityEngine;

/// <summary>
/// 物品（道具）盒，怪物掉落
/// </summary>
[CreateAssetMenu(fileName = "New Item", menuName = "Knapsack/New Item")]
public class Item : ScriptableObject
{
    public ItemTape itemTape;                               //物品的标签
    public int id;                                          //物品的ID
    public string itemName;                                 //物品名字
    public ItemQuality quality;                             //物品品质
    public Sprite image;                                    //物品UI图片
    public float weight;                                    //物品的重量
    [TextArea] public string information;                   //物品的描述信息
    public bool use;                                        //该物品能否使用
    public bool noConsume;                                  //消耗品类物品使用后是否消耗
    public GameObject gameObject;							//物品在世界中的实体对象

    public int hold = 1;									//物品持有数量，默认为1，地上的掉落装备则为0
    public int maxHold = 99;								//物品最大持有数量，默认为99
    public bool justOne;
    [HideInInspector] public int index;						//该物品在数组中的下标

    //【护甲设置】
    [Header("【护甲设置】")][Space(15)]					//标题格式和预留空格
    public int Msp;											//物品的最大保护点
    /// <summary>
    /// -1 means not yet set; the first GetSP call replaces it with Msp.
    /// </summary>
    public int sp = -1;                                     //物品的当前保护点
    public AudioClip hit;                                   //被击打的音效

    //【武器以及服装属性加成】
    [Header("【属性加成】")]								//标题格式,可以在属性前附加一些标题，如装备需要的（精力、体力、魔力、智力、内力、速度、幸运）
    [Space(30)]												//固定的标题格式
    public int ws;											//攻击力
    public int rws;											//远程攻击力
    public int dp;											//防御力
    public int speed;										//移动速度
    public int lucky;										//运气值
    public int iq;											//智力
    [Header("【装备要求】")]
    [Space(30)]
    public int equipNeedIQ;                                 //装备所需要的智力

    //【物品使用属性】
    [Header("【物品使用属性】")]
    [Space(30)]
    public int hp;                                          //回复的血量
    public int rHp;                                         //扣除的血量
    public int exp;                                         //增加的经验值
    public int sexp;                                        //增加的技能经验

    public float nowCD;                                     //冷却时间
    [HideInInspector] public int skillExp;                  //技能经验

    [Header("【技能设置】")]
    [Space(15)]
    public int skillLevel = 1;                              //技能等级
    public float[] CD = new float[3];                       //冷却时间
    public int[] apConsume = new int[3];                    //消耗的思想
    public bool directUse = true;                           //立即释放,否则长按释放
    public int[] levelUpM = new int[2];                     //等级提升所需的经验
    public int[] basicInjury = new int[3];                  //基本伤害
    public int[] injuryMPV = new int[3];                    //伤害加成=[MPV]属性*injury[n]
    public Sprite[] levelImages = new Sprite[2];            //技能等级图片

    //【合成蓝图属性】
    [Header("【蓝图参数】")]
    [Space(30)]
    public Item successItem;                                //合成的成品
    public Item[] technologies;                             //合成难度系数(或所需材料数量)要保证材料数量与难度系数一致[注意：能力不满足合成要求则无法进行合成]
    public Item[] materials;								//合成所需的材料

    [Header("【锻造需时和难度】")]
    public int makeHours;                                   //制作的时间
    public int makeDifficulty = 1;                          //制作的难度

    //【设置物品】
    public void SetItem(Item i) {
        // index, successItem, technologies and materials are not copied. Array fields are assigned
        // by reference, so both items share the same CD, apConsume, levelUpM, basicInjury,
        // injuryMPV and levelImages arrays, and changing an element through one shows in the
        // other.
        id = i.id;
        itemName = i.itemName;
        hold = i.hold;
        maxHold = i.maxHold;
        image = i.image;
        weight = i.weight;
        information = i.information;
        use = i.use;
        noConsume = i.noConsume;
        gameObject = i.gameObject;
        itemTape = i.itemTape;
        Msp = i.Msp;
        sp = i.sp;
        hit = i.hit;
        quality = i.quality;
        justOne = i.justOne;
        ws = i.ws;
        rws = i.rws;
        dp = i.dp;
        speed = i.speed;
        lucky = i.lucky;
        iq = i.iq;
        equipNeedIQ = i.equipNeedIQ;
        hp = i.hp;
        rHp = i.rHp;
        exp = i.exp;
        sexp = i.sexp;
        makeHours = i.makeHours;
        makeDifficulty = i.makeDifficulty;
        skillLevel = i.skillLevel;
        CD = i.CD;
        apConsume = i.apConsume;
        nowCD = i.nowCD;
        directUse = i.directUse;
        levelUpM = i.levelUpM;
        skillExp = i.skillExp;
        basicInjury = i.basicInjury;
        injuryMPV = i.injuryMPV;
        levelImages = i.levelImages; 
    }

    //获取SP
    public int GetSP() {
        // For example, with Msp 50 and sp -1, this stores 50 in sp and returns 50; later calls
        // return the stored value.
        if (sp == -1)//为默认sp值则使用Msp
            sp = Msp;
        return sp;
    }

    /// <summary>
    /// 增加或减少sp(改变sp)
    /// </summary>
    /// <param name="value"></param>
    public void SetSP(int value) {
        // A negative value lowers sp and the result is floored at 0. For example, sp 10 with value
        // -15 gives 0. No upper limit against Msp is applied here.
        sp += value;
        if (sp < 0)
            sp = 0;
    }

    /// <summary>
    /// 判断是否是装备
    /// </summary>
    /// <returns></returns>
    public bool IsEquip() {
        // Tags 0–2 and 10–13 count as non-equipment; every other tag value counts as equipment.
        int tape = (int)itemTape;
        //标签0~2与10~13不是装备
        if ((tape >= 0 && tape <= 2) || (tape >= 10 && tape <= 13)) {
            return false;
        } else {
            return true;
        }
    }

    /// <summary>
    /// 根据物质的品质返回对应的颜色
    /// </summary>
    public Color QualityColor() {
        // A quality not listed falls back to gray, the same color as 垃圾.
        switch (quality) {
            case ItemQuality.垃圾:
                return Color.gray;
            case ItemQuality.普通:
                return Color.white;
            case ItemQuality.精良:
                return Color.blue;
            case ItemQuality.完美:
                return Color.magenta;
            case ItemQuality.传说:
                return Color.yellow;
            case ItemQuality.因果律:
                return Color.red;
            default:
                return Color.gray;
        }
    }

    //增加物品技能经验
    public void AddSkillEXP(int value) {
        for (int i = 0; i < value; i++) {
            // Level 3 is the highest, and stopping here keeps levelUpM[skillLevel - 1] within its
            // two entries.
            if (skillLevel == 3) {
                break;
            }
            skillExp++;
            // Level 1 compares against levelUpM[0] and level 2 against levelUpM[1]. For example,
            // at level 1 with levelUpM[0] = 5 and skillExp 3, AddSkillEXP(4) reaches 5 after two
            // steps and levels up with skillExp reset to 0; the remaining two steps leave skillExp
            // at 2.
            if (skillExp >= levelUpM[skillLevel - 1]) {//等级提升
                SkillUP();
            }
        }
    }

    /// <summary>
    /// 技能升级
    /// </summary>
    public void SkillUP() {
        // Leftover experience is discarded. There is no cap here; AddSkillEXP's level-3 check
        // stops further calls.
        skillExp = 0;
        skillLevel++;
    }

    //获得技能CD
    public float GetCD() {
        // Levels 1–3 map to indexes 0–2 of CD.
        return CD[skillLevel - 1];
    }

    //获得技能AP消耗
    public int GetAPC() {
        return apConsume[skillLevel - 1];
    }

    //获得技能当前伤害
    public int GetInjury(bool mpvB = true) {
        if (mpvB) {
            // Only this branch needs a running GameManager whose player has an Attribute
            // component.
            GameObject player = GameManager._instance.GetPlayer();
            Attribute attribute = player.GetComponent<Attribute>();
            int PMPV = attribute.MPV;
            // Float division is truncated after multiplying. For example, basic 20, MPV 150 and
            // injuryMPV 40 give 20 + (int)(1.5 × 40) = 80.
            return basicInjury[skillLevel - 1] + (int)((float)(PMPV) / 100 * injuryMPV[skillLevel - 1]);
        } else {
            return basicInjury[skillLevel - 1];
        }
    }

    //获取技能图片
    public Sprite GetSkillImage() {
        if (skillLevel == 1) {
            return image;
        } else {
            // Level 2 reads levelImages[0] and level 3 reads levelImages[1].
            return levelImages[skillLevel - 2];
        }
    }
}

/// <summary>
/// 根据品质设置物品图标的底图
/// </summary>
public class ItemLevelSprite : MonoBehaviour
{
    /// <summary>
    /// Indexed 0–5 in quality order by ChangeSprite, so it needs six entries.
    /// </summary>
    public Sprite[] level;  //物品的品质，一共六种
    public Sprite defaultsprite;

    //根据品质设置底图
    public void ChangeSprite(GameObject g, ItemQuality quality)
    {
        // Starting at 0 makes any quality not listed use level[0].
        int n = 0;
        switch (quality)
        {
            case ItemQuality.垃圾:
                n = 0;
                break;
            case ItemQuality.普通:
                n = 1;
                break;
            case ItemQuality.精良:
                n = 2;
                break;
            case ItemQuality.完美:
                n = 3;
                break;
            case ItemQuality.传说:
                n = 4;
                break;
            case ItemQuality.因果律:
                n = 5;
                break;
        }
        // g must carry a UI Image component.
        g.GetComponent<UnityEngine.UI.Image>().sprite = level[n];
    }
    
    public void BackSprite(GameObject g)
    {
        // Puts back the quality-free background.
        g.GetComponent<UnityEngine.UI.Image>().sprite = defaultsprite;
    }
}
