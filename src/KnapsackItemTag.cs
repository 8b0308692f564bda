/// <summary>
/// 背包的分页，值就是分页按钮的下标
/// </summary>
public enum KnapsackItemTag
{
    全部,
    装备,       //武器与各类装备
    道具,       //道具、子弹、异能与异能晶石
    材料,       //材料、蓝图与技术
}
