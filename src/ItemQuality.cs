/// <summary>
/// 物品的品质，从低到高
/// </summary>
public enum ItemQuality
{
    垃圾,
    普通,
    精良,
    完美,
    传说,
    因果律,
}
