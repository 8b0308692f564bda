/// <summary>
/// 地牢房间的类型
/// </summary>
public enum RoomType
{
    普通,
    入口,
    终点,
}
