/// <summary>
/// 装备的类别，与装备背包的格子一一对应
/// </summary>
public enum EquipTape
{
    头盔,
    发饰,
    表情,
    护甲,
    背饰,
    特效,
}
