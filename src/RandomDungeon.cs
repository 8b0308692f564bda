/*
 * Builds a random tile dungeon in a Unity scene. On Start it creates a random number of Room
 * objects and gives each an odd random size and a tile grid. It places each room on a free spot of
 * a width×height map, then shifts it into line with a nearby room so a corridor can join them. The
 * shared grid mapData holds 0 for empty, 1 for floor and 2 for wall, and SetRoomDataToMapData
 * rebuilds it from every non-hidden room and its corridors. Rooms that find no place or no
 * alignment are marked hide and left out. DrawMap then picks an entrance and the farthest room as
 * end, and DrawRomm instantiates one prefab per nonzero cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RandomDungeon : MonoBehaviour
{
    /// <summary>
    /// DrawRomm uses index 0 for floor cells (value 1) and index 1 for wall cells (value 2).
    /// </summary>
    public GameObject[] mapItems;

    /// <summary>
    /// Map size in cells; it bounds room positions, and half of it offsets the drawn map so it sits
    /// around the world origin.
    /// </summary>
    public int width;
    public int height;

    /// <summary>
    /// Inclusive range for the room count, since the integer Random.Range used in Start excludes
    /// its upper bound and is given maxRoomNum + 1.
    /// </summary>
    public int minRoomNum;
    public int maxRoomNum;
    /// <summary>
    /// Inclusive range per room side, but an even roll is raised by one, so a side can reach
    /// maxRoomSize + 1 (min 5, max 8: a roll of 8 becomes 9).
    /// </summary>
    public int minRoomSize;
    public int maxRoomSize;

    void Start()
    {
        cunrrent = new int[width, height];      //标志临时数据的二位数组
        mapData = new int[width, height];       //构建地图数据的二位数组
        rooms = new Room[Random.Range(minRoomNum, maxRoomNum + 1)];  //房间统计

        for (int i = 0; i < rooms.Length; ++i)  // 构造全部的房间
        {
            // Every slot must hold a Room before placement starts, because SetRoomDataToMapData
            // walks the whole array, including rooms not yet processed.
            rooms[i] = new Room();
        }

        // 为每个房间设置随机属性
        SetRandomRoomData();
        // 将地图数据拆分为物体
        StartCoroutine(DrawMap());
    }


    /// <summary>
    /// Each room's index here equals its id, which RoomAlignment relies on when it looks up
    /// rooms[linkedId].
    /// </summary>
    public Room[] rooms;    //房间列表
    public int[,] cunrrent; //标志当前数组
    /// <summary>
    /// Cells are 0 empty, 1 floor and 2 wall; the map is rebuilt from scratch by
    /// SetRoomDataToMapData.
    /// </summary>
    public int[,] mapData;  //地图数据数组

    /// <summary>
    /// Both indexes are set by SetInitialAndFinalRoom.
    /// </summary>
    int initialIndex;       //开始位置的房间编号
    int finalIndex;         //结束位置的房间编号

    //设置随机房间数据
    void SetRandomRoomData()
    {

        for (int i = 0; i < rooms.Length; ++i)
        {
            Room room = rooms[i];
            room.id = i;
            room.width = Random.Range(minRoomSize, maxRoomSize + 1);    //随机宽度
            // An odd side gives an exact middle cell: width 7 gives center.x 3 with three cells on
            // each side, so the 5-wide corridors at center ±2 line up with it.
            if (room.width % 2 == 0)
            {
                room.width += 1;
            }
            room.height = Random.Range(minRoomSize, maxRoomSize + 1);   //随机高度
            if (room.height % 2 == 0)
            {
                room.height += 1;
            }
            room.center.x = room.width / 2; //房间坐标中心X
            room.center.y = room.height / 2;//房间坐标中心Y
            room.item = new int[room.width, room.height];   //为房间数据定义空间

            for (int j = 0; j < room.width; ++j)
            {
                for (int k = 0; k < room.height; ++k)
                {
                    // Every cell starts as floor, the outer ring becomes wall, and the middle cell
                    // becomes 0.
                    room.item[j, k] = 1;
                    if (j == 0 || j == room.width - 1 || k == 0 || k == room.height - 1)
                    {
                        room.item[j, k] = 2;
                    }
                    // The middle cell is stored as 0, so it counts as empty in mapData and
                    // DrawRomm creates nothing there.
                    if (j == room.center.x && k == room.center.y)
                    {
                        room.item[j, k] = 0;

                    }
                }
            }

            //设置房间随机坐标
            SetRoomPosstion(room);
            //与之前生成的房间进行对齐
            CenterAlignment(room);
        }

    }



    // 设置房间位置
    void SetRoomPosstion(Room room)
    {


        // Random tries are capped at about 100 before an ordered scan of the map takes over.
        int count = 0;      //记录生成房间尝试的次数
        bool isPosstion;    //判断是否找到位置

        do
        {
            count++;

            //生成随机坐标
            room.position.x = Random.Range(0, width - room.width);    //设置房间坐标X
            room.position.y = Random.Range(0, height - room.height);  //设置房间坐标Y
            isPosstion = true;  //默认找到

            // The upper bound of Random.Range is exclusive, so x + room.width stays at most width
            // - 1 and the room fits inside the map.
            int x = (int)room.position.x;
            int y = (int)room.position.y;

            //检测房间应该在的坐标是否可用
            for (int i = 0; i < room.width; ++i)
            {
                // A spot fails if any footprint cell is nonzero. A left or right border cell also
                // checks up to 3 cells outward along X, and a top or bottom border cell up to 3
                // cells along Y, so a new room keeps a 3-cell gap from existing tiles on those
                // sides.
                for (int j = 0; j < room.height; ++j)
                {
                    //检测是否已有房间
                    if (mapData[i + x, j + y] != 0)
                    {
                        isPosstion = false;
                        // This break leaves only the row loop; the check after it ends the column
                        // loop too.
                        break;
                    }
                    else
                    {
                        //检测房间边界外围是否有其他房间   
                        if (i == 0 || i == room.width - 1 || j == 0 || j == room.height - 1)
                        {
                            // r runs 0 to 2, so the offsets tested are 1, 2 and 3 cells beyond the
                            // edge.
                            for (int r = 0; r < 3; ++r)    //房间周围3格内部执行检测
                            {
                                //在X轴方向上检测
                                if (i == 0)
                                {
                                    // Cells beyond the map edge are skipped rather than failing,
                                    // so a room may sit against the map boundary.
                                    if (i + x - (r + 1) < 0)    //此时方向超出地图边界
                                    {
                                        continue;
                                    }
                                    else if (mapData[i + x - (r + 1), j + y] != 0)
                                    {
                                        isPosstion = false;
                                        break;
                                    }
                                    continue;

                                }
                                else if (i == room.width - 1)
                                {
                                    if (i + x + (r + 1) >= width)    //此时方向超出地图边界
                                    {
                                        continue;
                                    }
                                    else if (mapData[i + x + (r + 1), j + y] != 0)
                                    {
                                        isPosstion = false;
                                        break;
                                    }
                                    continue;


                                }

                                //在Y轴方向上检测
                                if (j == 0)
                                {
                                    if (j + y - (r + 1) < 0)    //此时方向超出地图边界
                                    {
                                        continue;
                                    }
                                    else if (mapData[i + x, j + y - (r + 1)] != 0)
                                    {
                                        isPosstion = false;
                                        break;
                                    }


                                }
                                else if (j == room.height - 1)
                                {
                                    if (j + y + (r + 1) >= height)    //此时方向超出地图边界
                                    {
                                        continue;
                                    }
                                    else if (mapData[i + x, j + y + (r + 1)] != 0)
                                    {
                                        isPosstion = false;
                                        break;
                                    }


                                }
                            }
                        }

                    }
                }
                if (!isPosstion) { break; }
            }

            // Because the loop runs while count <= 100, this scan happens only on the 101st pass.
            // It tests boxes 6 cells larger than the room and takes the first clear one, placing
            // the room 3 cells in: a 9×7 room with a clear 15×13 box at (0,0) goes to (3,3).
            if (count > 100 && !isPosstion)         //尝试生成的次数大于100次，查找满足坐标的位置
            {
                for (int i = 0; i < width - room.width - 6; ++i)
                {
                    for (int j = 0; j < height - room.height - 6; ++j)
                    {
                        isPosstion = IsEmpty(room.width + 6, room.height + 6, i, j);
                        if (isPosstion)
                        {
                            //设置坐标
                            room.position.x = i + 3;
                            room.position.y = j + 3;
                            break;
                        }
                    }
                    if (isPosstion)
                    {
                        break;
                    }
                }
            }


            if (isPosstion)
            {
                room.hide = false;
                // The room is written into mapData at once so later rooms test against it.
                SetRoomDataToMapData();     //坐标可用，将数据写入到地图数据列表中
                break;
            }
        } while (!isPosstion && count <= 100);      //当找到位置后或超出总次数，退出循环


        // A hidden room is skipped by every later map write, alignment and drawing step.
        if (!isPosstion)
        {
            room.hide = true;
        }
    }

    //将房间与其他房间对齐
    void CenterAlignment(Room room1)
    {
        // Room 0 stays where it was placed and serves as the first anchor.
        if (room1.id == 0 || room1.hide) { return; }//第一个不需要对齐; 已经被隐藏过的房间不需要对齐
        // Hiding the room also drops its own tiles from the rebuild that IsEmpty does, so its
        // current cells do not block its new aligned spot.
        room1.hide = true;      //先设定为隐藏，此时不做对齐判断，当确认可以做对齐时再改为false

        // Nearness is measured between position corners, not centers, and only among visible
        // rooms.
        Room room2 = GetLatelyRoom(room1);  //获取最近的房间

        //检测是否获取到最近的房间，然后对齐
        if (room2 != null)
        {
            bool isCheck = RoomAlignment(room1, room2);     //房间对齐；判断对齐状态

            //对齐失败
            if (!isCheck)
            {
                print("没有执行对齐" + room1.id);

                //与所有房间进行对齐判断，直到对齐成功才跳出
                for (int i = 0; i < rooms.Length; ++i)
                {
                    // The fallback tries every other visible room in index order and stops at the
                    // first success.
                    room2 = rooms[i];
                    //被隐藏的房间不判断对齐，当前需要对齐的房间不判断对齐
                    if (!room2.hide && room2.id != room1.id)
                    {
                        isCheck = RoomAlignment(room1, room2);
                        if (isCheck) //对齐成功
                        {
                            break;
                        }
                    }
                }

                //判断是否没有完成对齐
                if (!isCheck)   //结束后，还没执行对齐，则将被隐藏，并保存当前数据
                {
                    // The room stays hidden, so it vanishes from mapData and from the drawn map.
                    print("抛弃了" + room1.id);
                    room1.hide = true;
                    return;

                }
            }

        }

        // Reached after a successful alignment, or when no other visible room exists, in which
        // case the room keeps its unaligned place.
        room1.hide = false; //将需要显示
    }


    //房间对齐
    bool RoomAlignment(Room room1, Room room2)
    {
        bool isCheck = false;   //判断当前是否对齐成功

        // With odd sides the size difference is even, so the shift is exact. If room2 is at x 20
        // with width 7 and room1 has width 11, alignedX is 18, and both centers land on column 23.
        int alignedX = (int)room2.position.x - (room1.width - room2.width) / 2;
        // Each candidate is tested as a box 6 cells larger than room1 with its other coordinate
        // unchanged. X alignment is tried first, and Y only if that box is not clear.
        int alignedY = (int)room2.position.y - (room1.height - room2.height) / 2;


        //检测x轴方向
        if (IsEmpty(room1.width + 6, room1.height + 6, alignedX - 3, (int)(room1.position.y) - 3))  //如果可以的话执行对齐
        {
            //判断走廊是否可以生成
            bool isCreamt = CorridorCanCreate(room1, room2, 0, alignedX);
            // A blocked corridor returns false at once, without trying Y; CorridorCanCreate has
            // already restored the old X.
            if (!isCreamt)   //如果不能生成则不执行对齐
            {
                print("走廊无法创建");
                return false;
            }

            room1.position.x = alignedX;
            //添加记录
            room1.alignmentX.Add(room2.id);
            // Both rooms record each other, so the alignment lists stay symmetric.
            room2.alignmentX.Add(room1.id);

            //设置走廊数据
            SetRoomCorridor(room1, room2);

            //room2可能已经被其他房间对齐过了，则对齐他们
            if (room2.alignmentX.Count > 1)
            {
                // room1 also joins every room already aligned on room2's column, opening doors
                // toward each; the loop reads room2's list while only room1's list grows.
                for (int i = 0; i < room2.alignmentX.Count; ++i)
                {
                    int linkedId = room2.alignmentX[i];
                    if (linkedId != room1.id)
                    {
                        Room linkedRoom = rooms[linkedId];
                        //添加记录
                        room1.alignmentX.Add(linkedRoom.id);
                        linkedRoom.alignmentX.Add(room1.id);

                        //设置走廊数据
                        SetRoomCorridor(room1, linkedRoom);
                    }
                }
            }
            isCheck = true;   //对齐成功
        }
        //检测Y轴方向，先X轴方向再Y轴
        else if (IsEmpty(room1.width + 6, room1.height + 6, (int)(room1.position.x) - 3, alignedY - 3))    //如果可以的话执行对齐
        {
            //判断走廊是否可以生成
            bool isCreamt = CorridorCanCreate(room1, room2, 1, alignedY);
            if (!isCreamt)   //如果不能生成则不执行对齐
            {
                print("走廊无法被创建");
                return false;
            }

            // Same as the X branch, but along rows: the rooms now share a center row.
            room1.position.y = alignedY;
            //添加记录
            room1.alignmentY.Add(room2.id);
            room2.alignmentY.Add(room1.id);
            //设置走廊数据
            SetRoomCorridor(room1, room2);

            //room2可能已经被其他房间对齐过了，则对齐他们
            if (room2.alignmentY.Count > 1)
            {
                // Links room1 to each room already sharing room2's row.
                for (int i = 0; i < room2.alignmentY.Count; ++i)
                {
                    int linkedId = room2.alignmentY[i];
                    if (linkedId != room1.id)
                    {
                        Room linkedRoom = rooms[linkedId];
                        //添加记录
                        room1.alignmentY.Add(linkedRoom.id);
                        linkedRoom.alignmentY.Add(room1.id);

                        //设置走廊数据
                        SetRoomCorridor(room1, linkedRoom);
                    }
                }
            }

            isCheck = true;
        }

        return isCheck;
    }

    //走廊是否可以被创建
    bool CorridorCanCreate(Room room1, Room room2, int d, int xy)
    {
        // d 0 means xy is a new X and d 1 a new Y. room1 is moved to it for the test, kept there
        // on success, and restored on failure.
        int oldxy;  //记录以前的值
        int x1_min, x1_max, y1_min, y1_max;     //走廊判定区域x/y轴最小，最大值
        if (d == 0)     //以X轴方向对齐
        {
            oldxy = (int)room1.position.x;  //记录当前数据
            room1.position.x = xy;          //用计算的数据试试
            if (room1.position.y > room2.position.y)    //Y轴上room2在room1之下，则创建向下走廊
            {
                // The test box is 5 cells wide around the shared center column and spans the gap
                // between the two rooms' facing edges: room2 at y 10 with height 7 and room1 at y
                // 25 gives rows 17 to 24.
                x1_min = (int)room2.position.x + (int)room2.center.x - 2;
                y1_min = (int)room2.position.y + room2.height;

                x1_max = (int)room1.position.x + (int)room1.center.x + 2;
                y1_max = (int)room1.position.y - 1;
            }
            else  //创建向上走廊
            {
                x1_min = (int)room1.position.x + (int)room1.center.x - 2;
                y1_min = (int)room1.position.y + room1.height;

                x1_max = (int)room2.position.x + (int)room2.center.x + 2;
                y1_max = (int)room2.position.y - 1;
            }
        }
        else    //以Y轴方向对齐
        {
            oldxy = (int)room1.position.y;  //记录当前数据
            room1.position.y = xy;          //用计算的数据试试

            if (room1.position.x > room2.position.x)    //X轴上room2在room1左面，则创建向左走廊
            {
                // The Y case mirrors this: a 5-row band around the shared center row, spanning the
                // columns between the rooms.
                x1_min = (int)room2.position.x + room2.width;
                y1_min = (int)room2.position.y + (int)room2.center.y - 2;

                x1_max = (int)room1.position.x - 1;
                y1_max = (int)room1.position.y + (int)room1.center.y + 2;
            }
            else  //创建向右走廊
            {
                x1_min = (int)room1.position.x + room1.width;
                y1_min = (int)room1.position.y + (int)room1.center.y - 2;

                x1_max = (int)room2.position.x - 1;
                y1_max = (int)room2.position.y + (int)room2.center.y + 2;
            }
        }

        //先进行走廊的判断
        for (int i = x1_min; i < x1_max + 1; ++i)
        {
            for (int j = y1_min; j < y1_max + 1; ++j)
            {
                // Any nonzero cell in the box means another room or corridor lies between them.
                if (mapData[i, j] != 0)     //此时两个房间对齐后有重叠
                {
                    //要进行还原
                    if (d == 0)
                    {
                        room1.position.x = oldxy;
                    }
                    else
                    {
                        room1.position.y = oldxy;
                    }
                    return false;
                }
            }
        }

        return true;
    }

    void SetRoomCorridor(Room room1, Room room2)
    {
        //设置开门
        if (room1.position.y + room1.center.y > room2.position.y + room2.center.y)    //如果room1在room2上方
        {
            room1.OpenCorridor(2);
            room2.OpenCorridor(1);
        }
        else if (room1.position.y + room1.center.y < room2.position.y + room2.center.y)
        {
            room1.OpenCorridor(1);
            room2.OpenCorridor(2);
        }
        if (room1.position.x + room1.center.x > room2.position.x + room2.center.x)
        {
            room1.OpenCorridor(3);
            room2.OpenCorridor(4);
        }
        else if (room1.position.x + room1.center.x < room2.position.x + room2.center.x)
        {
            room1.OpenCorridor(4);
            room2.OpenCorridor(3);
        }
    }

    //检测坐标是否可用
    bool IsEmpty(int w, int h, int x, int y)
    {
        // mapData is rebuilt first so the test reflects the current rooms and corridors; each call
        // rebuilds the whole map.
        SetRoomDataToMapData();     //在检测前将房间信息写入到地图

        //判断是否越界
        if (x < 0 || x + w >= width || y < 0 || y + h >= height)
        {
            return false;
        }

        bool isPosstion = true;

        for (int i = x; i < x + w; ++i)
        {
            for (int j = y; j < y + h; ++j)
            {
                if (mapData[i, j] != 0)
                {
                    isPosstion = false;
                }
            }
            if (!isPosstion)
            {
                break;
            }
        }

        return isPosstion;
    }


    //将地图中的房间数据写入到地图
    void SetRoomDataToMapData()
    {
        // A fresh zeroed array means rooms that were hidden or moved leave no old tiles behind.
        // Where rooms overlap, a later room overwrites an earlier one.
        mapData = new int[width, height];

        for (int i = 0; i < rooms.Length; ++i)
        {
            Room room = rooms[i];
            if (!room.hide)     //不会写入到地图数据
            {
                for (int j = 0; j < room.width; ++j)
                {
                    for (int k = 0; k < room.height; ++k)
                    {
                        int roomX = (int)(room.position.x);
                        int roomY = (int)(room.position.y);

                        mapData[j + roomX, k + roomY] = room.item[j, k];
                    }
                }
            }
        }

        //设置走廊数据
        SetCorridorDataToMapData();
    }

    //走廊数据添加到总数中
    void SetCorridorDataToMapData()
    {
        // Corridors are drawn only from sides flagged in drawCorridor[1] and [3], upward or
        // leftward, each growing until it meets a nonzero cell.
        for (int i = 0; i < rooms.Length; ++i)
        {
            Room room = rooms[i];
            if (!room.hide)
            {
                int x, y;
                //设置开门
                if (room.drawCorridor[1])    //向上开门
                {
                    // The strip starts 2 cells left of the center column, on the row just above
                    // the room.
                    x = (int)room.position.x + (int)room.center.x - 2;
                    y = (int)room.position.y + room.height;

                    DrawCorridor(1, x, y);
                }
                if (room.drawCorridor[3])
                {
                    // The strip starts on the column just left of the room and spans rows center -
                    // 2 to center + 2.
                    x = (int)room.position.x - 1;
                    y = (int)room.position.y + (int)room.center.y - 2;

                    DrawCorridor(3, x, y);
                }
            }
        }
    }
    //生成入口关键字和出口关键字
    void SetInitialAndFinalRoom()
    {
        int index;  //记录标志
        do
        {
            // Picks repeat until they hit a visible room, so at least one visible room is needed
            // for this loop to end.
            index = Random.Range(0, rooms.Length);
        } while (rooms[index].hide);  //确保是生成出来的房间

        rooms[index].type = RoomType.入口;
        //记录编号
        initialIndex = index;

        // The end is the visible room whose corner lies farthest from the entrance's corner; ties
        // keep the first. If no other room is visible, index still points at the entrance, and
        // that room is given RoomType.终点.
        float dis = 0;  //记录最远的距离
        for (int i = 0; i < rooms.Length; ++i)
        {
            if (i != initialIndex && !rooms[i].hide)
            {
                //检测最远的房间
                if (Vector2.Distance(rooms[initialIndex].position, rooms[i].position) > dis)
                {
                    dis = Vector2.Distance(rooms[initialIndex].position, rooms[i].position);
                    index = i;
                }
            }
        }
        rooms[index].type = RoomType.终点;
        //记录编号
        finalIndex = index;
    }




    //获取距离自己最近的房间
    Room GetLatelyRoom(Room room1)
    {

        // The starting bound means only rooms closer than 9999 units can be chosen.
        float dis = 9999;   //给一个极大值
        int index = -1;    //设置标志
        for (int i = 0; i < rooms.Length; ++i)
        {
            if (!rooms[i].hide && i != room1.id)
            {
                //计算距离，获取最近的房间
                if (Vector2.Distance(room1.position, rooms[i].position) < dis)
                {
                    dis = Vector2.Distance(room1.position, rooms[i].position);
                    index = i;
                }
            }

        }
        // Returns null when no other visible room exists.
        if (index == -1)
        {
            return null;

        }
        return rooms[index];
    }

    //绘制地图
    IEnumerator DrawMap()
    {
        //生成入口、出口
        SetInitialAndFinalRoom();
        // One frame passes between choosing the entrance and end and starting the tile build,
        // which then runs as its own coroutine.
        yield return null;
        //生成房间
        StartCoroutine(DrawRomm());
        yield return null;
    }

    //构建地图
    IEnumerator DrawRomm()
    {
        float elapsed = 0;
        float time = 1;

        SetRoomDataToMapData();     //初始化时
        // This second corridor pass finds each corridor's first middle cell already set, so it
        // adds nothing.
        SetCorridorDataToMapData();

        //生成地图
        for (int i = 0; i < width; ++i)
        {
            for (int j = 0; j < height; ++j)
            {
                int id = 0;
                // Wall cells (2) use prefab 1 and floor cells (1) use prefab 0; zero cells are
                // skipped.
                if (mapData[i, j] == 2)
                {
                    id = 1;
                }

                //id类型进行分类和生成
                if (mapData[i, j] != 0)
                {
                    // Integer division of width/2 plus 0.5 puts cell centers around the origin:
                    // with width 50, cell 0 sits at x -24.5.
                    Vector2 position = new Vector2(-width / 2 + i + 0.5f, -height / 2 + j + 0.5f);
                    Instantiate(mapItems[id], position, Quaternion.identity);

                    //累计时间超过time后隔一帧再继续生成
                    elapsed += Time.deltaTime;
                    if (elapsed >= time)
                    {
                        yield return null;  //隔1帧
                        elapsed = 0;
                    }
                }

            }
        }

    }

    //绘制走廊
    void DrawCorridor(int d, int x, int y)
    {

        switch (d)
        {
            case 1:
                {
                    // Drawing stops when the middle column meets a nonzero cell, which is the room or
                    // corridor being reached (a 3-wide room misses the outer columns). The
                    // recursion depth equals the gap length.
                    if (mapData[x + 2, y] == 0)     //能绘制的部分，如果不为0则不绘制
                    {
                        // Writes a 5-cell row with walls at both ends and floor in the middle
                        // three, then repeats one row higher.
                        for (int i = 0; i < 5; ++i)
                        {
                            if (i == 0 || i == 4)       //走廊墙壁绘制
                            {
                                mapData[x, y] = 2;
                            }
                            else
                            {
                                mapData[x, y] = 1;
                            }
                            x++;
                        }

                        y++;
                        x -= 5;
                        DrawCorridor(1, x, y);
                    }

                }
                break;
            case 2:
                {


                }
                break;
            case 3:
                {
                    // Mirrors case 1 sideways: it checks the middle cell of a 5-cell column,
                    // writes wall, floor, floor, floor, wall, and recurses one column to the left
                    // until blocked.
                    if (mapData[x, y + 2] == 0)
                    {
                        for (int i = 0; i < 5; ++i)
                        {
                            if (i == 0 || i == 4)       //走廊墙壁绘制
                            {
                                mapData[x, y] = 2;
                            }
                            else
                            {
                                mapData[x, y] = 1;
                            }
                            y++;
                        }

                        x--;
                        y -= 5;
                        DrawCorridor(3, x, y);
                    }
                }
                break;
            case 4:
                {


                }
                break;
        }
    }
    //生成物体
    void CreatObject(GameObject g, int x, int y, int type, Transform parent = null)
    {
        // Wall cells are left untouched. Otherwise the object is placed with the same
        // cell-to-world mapping as DrawRomm, and the cell is marked with type.
        if (mapData[x, y] == 2) { return; }

        Vector2 position = new Vector2(-width / 2 + x + 0.5f, -height / 2 + y + 0.5f);
        g = Instantiate(g, position, Quaternion.identity);
        if (parent != null)
        {
            g.transform.SetParent(parent);
        }
        mapData[x, y] = type;

    }

}
