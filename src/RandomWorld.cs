/*
 * Builds a procedural tile world on a width×height cell grid, then keeps adjusting monster
 * spawning as the saved kill count grows. CreatMap allocates the shared grids and starts the Creat
 * coroutine, which runs one generator per frame and updates tips and stepNow so IsOver can report
 * completion. Every placement shares the map occupancy grid and converts cell (x,y) to world
 * position (-width/2 + x + 0.5, -height/2 + y + 0.5). Wall carving runs first because later steps
 * read the grid it leaves, and auto-terrain masks are built last, once every tile is registered.
 * Update calls RefreshEnemyNum each frame, which compares the PlayerPrefs kill count with
 * thresholds to spawn rewards, raise maxEnemy and enable hidden children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Diagnostics;
public class RandomWorld : MonoBehaviour
{
    /// <summary>
    /// One flag per item tier in RefreshEnemyNum (1000, 1500 and 2000 kills). A tier spawns its
    /// item only while its flag is false and then sets the flag, so each item appears once per
    /// lifetime of this component, not once per save.
    /// </summary>
    public bool[] equipBool = new bool[3];

    /// <summary>
    /// Must equal the number of stepNow increments in Creat (fourteen) for IsOver to turn true
    /// exactly when generation ends. The progress text shows stepNow before each increment, so it
    /// reads 0/14 through 12/14 when stepNow starts at 0.
    /// </summary>
    public int stepMax = 14;

    /// <summary>
    /// enemyNum is the cap the kill tiers scale from. nowEnemy is the live child count under 怪物.
    /// maxEnemy holds the highest tier reached: with enemyNum = 50 the tiers raise it to 20, 30 and
    /// 50.
    /// </summary>
    public int enemyNum;
    public int nowEnemy;
    public int maxEnemy;

    /// <summary>
    /// Announcement prefab; its first child must carry a ScaleText, whose text RefreshEnemyNum
    /// sets.
    /// </summary>
    public GameObject sText;
    /// <summary>
    /// While false, RefreshEnemyNum returns at once, skipping the enemy count and every kill-based
    /// reward.
    /// </summary>
    public bool enemyR;

    public AudioClip worldAnger;

    /// <summary>
    /// RefreshEnemyNum indexes this from 0 to 5. Entries 0–2 are the one-time items, 3 and 5 are
    /// spawned as monsters on the 100 and 300 tiers, and 4 on the 500 tier, so at least six entries
    /// are needed.
    /// </summary>
    public GameObject[] equipReward;

    /// <summary>
    /// Generation steps address these prefabs by fixed index up to 24, so the array needs at least
    /// 25 entries, and reordering it changes what each step builds.
    /// </summary>
    public GameObject[] objects;

    /// <summary>
    /// Grid size in cells; CreatMap allocates every grid with these. The world is centred, so cell
    /// 0 sits at -width/2 + 0.5.
    /// </summary>
    public int width;
    public int height;

    public int stepNow;

    /// <summary>
    /// Shared occupancy grid. Most steps treat 0 as free and write 1 when they take a cell.
    /// CreatObject writes its type argument instead and refuses only cells already at 1, so a cell
    /// holding 0 or 2 can still receive another object through it.
    /// </summary>
    public int[,] map;
    /// <summary>
    /// Scratch grids for the cellular-automaton generators. RandomFillMap refills each one before
    /// use, so CreatTree can reuse tree for both of its calls.
    /// </summary>
    int[,] mountain;
    int[,] water;
    int[,] tree;

    /// <summary>
    /// Per-cell lists of AutoTerrain ids, filled by CreatObject and read by GetAutoTerrainInfo to
    /// build neighbour masks.
    /// </summary>
    public List<int>[,] autoTerrainInfo;

    /// <summary>
    /// Per-cell lists of the objects created through CreatObject. Objects made with a direct
    /// Instantiate never appear here, so they get no auto-terrain refresh.
    /// </summary>
    public List<GameObject>[,] allGameObjects;

    GameObject player;

    /// <summary>
    /// CreatObject fills this during generation, and RefreshAllChilds rebuilds it from the
    /// hierarchy; GetGameObjectsForPoint filters it by stored coordinates.
    /// </summary>
    private List<GameObject> allChilds = new List<GameObject>();//现实中存在的物体

    Stopwatch watch=new Stopwatch();
    public string tips;

    public virtual  void Start()
    {
        
       
        // Plays the anger music at load when the saved kill count is above 500. RefreshEnemyNum
        // plays the same clip when kills reach 500 and the top enemy tier is entered.
        if (PlayerPrefs.GetInt("kill")>500)
        {
            AudioManager._instance.PlayBGM(worldAnger);
        }

    }
    /// <summary>
    /// Allocates fresh grids, then starts generation. It must run before any placement method,
    /// because they all index map, and a new map starts all zero. Generation continues over later
    /// frames, so callers should poll IsOver before relying on the grid.
    /// </summary>
    public void CreatMap()
    {

        // Cached for RefreshEnemyNum, which looks the player up again if this is still null.
        player = GameObject.Find("Player");

        map = new int[width, height];

        mountain = new int[width, height];
        water = new int[width, height];
        tree = new int[width, height];

        // Each cell gets its own empty list up front, so CreatObject and GetAutoTerrainInfo can
        // index any in-range cell directly.
        autoTerrainInfo = new List<int>[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                autoTerrainInfo[i, j] = new List<int>();
            }
        }

        allGameObjects = new List<GameObject>[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                allGameObjects[i, j] = new List<GameObject>();
            }
        }

        StartCoroutine("Creat");//创建场景。
    }
    private void Update()
    {
        RefreshEnemyNum();//刷新敌人数量
    }
    #region 创建物品
    /// <summary>
    /// Instantiates a copy of g on cell (x,y) unless that cell is already 1. It then writes type
    /// into map and registers the copy in allChilds, allGameObjects and, if the copy has an
    /// AutoTerrain, autoTerrainInfo. Example with width = 100: x = 0 lands at world x -49.5 and x =
    /// 99 at 49.5. Passing type 0 leaves the cell free, which CreatWall relies on before it inverts
    /// the grid.
    /// </summary>
    public void CreatObject(GameObject g, int x, int y, int type, Transform t = null)
    {
        if (map[x, y] != 1)//1表示当前位置已经存在物品了
        {
            g = Instantiate(g);
            Vector2 t_p = new Vector2(-width / 2 + x + 0.5f, -height / 2 + y + 0.5f);

            g.transform.position = t_p;
            if (t != null)
            {
                g.transform.SetParent(t);
            }
            map[x, y] = type;
            // Only objects with MapObjectInfo learn their cell; SetRandomPositionNearWater and
            // GetGameObjectsForPoint read these values.
            if (g.GetComponent<MapObjectInfo>() != null)
            {
                g.GetComponent<MapObjectInfo>().x = x;
                g.GetComponent<MapObjectInfo>().y = y;
            }
            allChilds.Add(g);//把物体添加到真正存在的物品数组里。

            allGameObjects[x, y].Add(g);//创建一个二维物品数组。方便添加自动贴图。

            //修改自动地形数据
            if (g.GetComponent<AutoTerrain>() != null)
            {
                autoTerrainInfo[x, y].Add(g.GetComponent<AutoTerrain>().id);
            }

        }
    }
    #endregion
    #region 自动贴图
    /// <summary>
    /// 设置自动贴图
    /// </summary>
    void SetAutoTerrain()
    {
        // For each cell and each id registered there, finds that cell's objects with a matching
        // AutoTerrain id and gives them the 3×3 mask from GetAutoTerrainInfo. Creat calls this
        // after every CreatObject step, so each mask sees all of its neighbours.
        for (int x = 0; x < width; x++)//遍历所有物体
        {
            for (int y = 0; y < height; y++)
            {
                for (int i = 0; i < autoTerrainInfo[x, y].Count; i++)
                {
                    int id = autoTerrainInfo[x, y][i];
                    GameObject[] t_g = allGameObjects[x, y].ToArray();
                    foreach (GameObject g in t_g)//确认现实中的物体
                    {
                        if (g.GetComponent<AutoTerrain>() != null && g.GetComponent<AutoTerrain>().id == id)
                        {
                            //自动贴图
                            int[,] info = GetAutoTerrainInfo(id, x, y);
                            g.GetComponent<AutoTerrain>().RefreshData(info);
                        }
                    }
                }
            }
            
        }
    }
    /// <summary>
    /// Recomputes masks for one id over the 3×3 block around (x,y), which holds the cells whose
    /// masks depend on that cell. Neighbours off the grid are skipped.
    /// </summary>
    void RefreshAutoTerrain(int id,int x,int y)
    {
        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                if (i+x>=0&&j+y>=0&&i+x<width&&j+y<height)//当前坐标存在
                {
                    GameObject[] t_g = allGameObjects[i + x, j + y].ToArray();
                    foreach (GameObject g in t_g)//确认现实中的物体
                    {
                        if (g.GetComponent<AutoTerrain>()!=null&&g.GetComponent<AutoTerrain>().id == id)
                        {
                            //自动贴图
                            int[,] info = GetAutoTerrainInfo(id, i + x, j + y);
                            g.GetComponent<AutoTerrain>().RefreshData(info);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds a 3×3 mask where info[i+1, j+1] is 1 when cell (x+i, y+j) lists id. Index 0 is the
    /// left or lower neighbour, 2 is the right or upper one, and [1,1] is the cell itself. Example:
    /// if id is listed only at (x,y) and (x+1,y), the mask has info[1,1] = 1 and info[2,1] = 1.
    /// Off-grid cells stay 0.
    /// </summary>
    int[,] GetAutoTerrainInfo(int id,int x,int y)
    {
        int[,] info = new int[3, 3];
        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                if (i+x>=0&&j+y>=0&&i+x<width&&j+y<height)
                {
                   int[] ids= autoTerrainInfo[i + x, j + y].ToArray();
                    foreach (var mid in ids)
                    {
                        if (mid==id)
                        {
                            info[i + 1, j + 1] = 1;
                            // One match sets the flag, so duplicate ids in a cell produce the same
                            // mask as a single one.
                            break;
                        }
                    }
                }
            }
        }
        return info;
    }
    #endregion
    /// <summary>
    /// Scans every tracked object and keeps those whose MapObjectInfo holds (x,y). The cost grows
    /// with allChilds, unlike the per-cell allGameObjects lookup.
    /// </summary>
    GameObject[] GetGameObjectsForPoint(int x,int y)
    {
        List<GameObject> t_gList=new List<GameObject>();
        foreach (var item in allChilds)
        {
            MapObjectInfo t_info=item.GetComponent<MapObjectInfo>();
            if (t_info.x==x&&t_info.y==y)
            {
                t_gList.Add(item);
            }
        }
        return t_gList.ToArray();
    }
    //刷新当前场景的实际物体
    void RefreshAllChilds()
    {
        //清除当前的集合
        allChilds.Clear();
        // Only descendants of this transform are tracked after the rebuild.
        GetAllChilds(transform);

    }
    /// <summary>
    /// Adds each child that carries MapObjectInfo, then recurses into any child that has children,
    /// whether or not it was added itself. Tagged objects nested under untagged containers are
    /// therefore still found.
    /// </summary>
    void GetAllChilds(Transform t)
    {
        int childCount = t.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (t.GetChild(i).GetComponent<MapObjectInfo>()!=null)//当前的物体带有自动地形数据
            {
                allChilds.Add(t.GetChild(i).gameObject);
            }
            if (t.GetChild(i).childCount>0)
            {
                GetAllChilds(t.GetChild(i));
            }
        }
    }
    /// <summary>
    /// Runs every frame. It reads the saved kill count and player level, then runs each tier whose
    /// threshold is met and whose guard is still open. The guards are equipBool for items, the NB
    /// preference for the unlock message and maxEnemy for the enemy tiers.
    /// </summary>
    public void RefreshEnemyNum()
    {
        if (enemyR==false)
        {
            return;
        }
        // Requires a child named 怪物. SetRandomEnemy parents monsters there, so this is the live
        // monster count.
        nowEnemy = transform.Find("怪物").childCount;//设置当前怪物数量
        //枫岚花的奖励
        int kill=PlayerPrefs.GetInt("kill");//读取杀怪数量
        if (player==null)
        {
            // Looked up again here because this can run before CreatMap has cached the player.
            player = GameObject.Find("Player");
        }
        int playerLevel=player.GetComponent<Player>().nowLevel;

        #region 隐藏要素
        // NB is saved in PlayerPrefs, so this message shows once across sessions. The activation
        // below has no guard and repeats every frame while its condition holds.
        if (kill>=3000&&playerLevel==10&&PlayerPrefs.GetInt("NB",0)==0)//需要玩家在高地
        {
            var t =Instantiate(sText);
            t.transform.GetChild(0).GetComponent<ScaleText>().text = "装备墙解锁！";
            PlayerPrefs.SetInt("NB", 1);
        }
        if (kill >= 3000 && playerLevel == 10)//需要玩家在高地
        {
            // GameObject.Find returns only an active Handle, while transform.Find also reaches an
            // inactive 隐退 child beneath it.
            GameObject.Find("Handle").transform.Find("隐退").gameObject.SetActive(true);
        }
        #endregion

        #region 装备墙
        // Each item tier checks and sets its own flag, so with 2000 kills on the first frame all
        // three items spawn at the player in that same frame.
        if (kill >= 1000 && !equipBool[0])
        {
            Instantiate(equipReward[0], player.transform.position, Quaternion.identity);

            //发送提示
            player.GetComponent<Attribute>().DisplayText(Color.magenta, "获得奖励发型！", false);
            equipBool[0] = true;
        }
        if (kill >= 1500 && !equipBool[1])
        {
            Instantiate(equipReward[1], player.transform.position, Quaternion.identity);

            //发送提示
            player.GetComponent<Attribute>().DisplayText(Color.magenta, "获得奖励表情！", false);
            equipBool[1] = true;
        }
        if (kill >= 2000 && !equipBool[2])
        {
            Instantiate(equipReward[2], player.transform.position, Quaternion.identity);

            //发送提示
            player.GetComponent<Attribute>().DisplayText(Color.magenta, "获得奖励护甲！", false);
            equipBool[2] = true;
        }
        // The enemy caps use integer division: with enemyNum = 12, 12/5*2 = 4 and 12/5*3 = 6. Each
        // tier fires while maxEnemy is below its cap, then raises maxEnemy to that cap. With
        // enough kills on one frame, the 100, 300 and 500 tiers therefore all run in order. If
        // enemyNum and maxEnemy are both 0, none of them fires.
        if (kill >= 100 && maxEnemy<enemyNum/5*2)
        {
            var t = Instantiate(sText);
            t.transform.GetChild(0).GetComponent<ScaleText>().text = "怪物增多了！";
            maxEnemy = enemyNum/5*2;
            //加快刷新速度
            SetRandomEnemy(Instantiate(equipReward[3]));
            SetRandomEnemy(Instantiate(equipReward[5]));

            //怪物增多之后，会将世界愤怒的第一层关闭。所以需要将愤怒层重新打开。
            transform.Find("隐藏要素/怪物增多").gameObject.SetActive(true);
        }
        // Spawns ten pairs of the same two prefabs as the 100 tier.
        if (kill >= 300 && maxEnemy < enemyNum / 5 * 3)
        {
            var t = Instantiate(sText);
            t.transform.GetChild(0).GetComponent<ScaleText>().text = "生态崩溃！";

            //加快刷新速度
            for (int i = 0; i < 10; i++)
            {
                SetRandomEnemy(Instantiate(equipReward[3]));
                SetRandomEnemy(Instantiate(equipReward[5]));
            }
            maxEnemy = enemyNum / 5 * 3;
        }

        //世界愤怒
        if (kill>=500 && maxEnemy<enemyNum)
        {
            // Sets maxEnemy to enemyNum, which no tier exceeds, so the music, the generator and
            // the spawn below happen once unless enemyNum grows.
            var t = Instantiate(sText);
            t.transform.GetChild(0).GetComponent<ScaleText>().text = "世界的愤怒！";

            AudioManager._instance.PlayBGM(worldAnger);

            maxEnemy = enemyNum;
            transform.Find("隐藏要素/世界愤怒生成器").gameObject.SetActive(true);

            //世界愤怒奖励弯月刃
            SetRandomEnemy(Instantiate(equipReward[4]));
        }
        #endregion
    }
    #region PerformanceStatistics
    /// <summary>
    /// 开始计时
    /// </summary>
    void StartWatch()
    {
        // Reset comes before Start, so each measurement begins at zero.
        watch.Reset();
        watch.Start();

    }
    /// <summary>
    /// 结束计时
    /// </summary>
    /// <param name="t"></param>
    void StopWatch(string t)
    {
        // Prints the elapsed time under label t, then restarts, so consecutive calls time
        // back-to-back segments. The watch keeps running across yields, so each figure includes
        // the frame waits in Creat. The 杂项 label covers four generator steps.
        watch.Stop();
        print(t+"用时："+watch.Elapsed.TotalMilliseconds+"毫秒");
        StartWatch();
    }
    #endregion
    #region 创建游戏
    /// <summary>
    /// Runs the generators in a fixed order and yields one frame before each, so a loading screen
    /// can show tips. CreatWall must come first because it turns map into walls and open floor, and
    /// CreatSnakeHole reads that layout. Each later step uses only cells the earlier ones left
    /// free. SetAutoTerrain must follow every CreatObject call. The final increment makes stepNow
    /// reach stepMax, so IsOver turns true only after the last yield.
    /// </summary>
    public virtual IEnumerator Creat()
    {
        tips = "正在生成草地(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        //创建草地
        StartWatch();
        // Ground tiles do not touch map, so this step can run before the walls.
        CreatNewGround();
        StopWatch("草地");


        tips = "正在生成山脉(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        //创建山脉
        CreatWall(60);
        StopWatch("山");


        tips = "正在生成蛇洞(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        //创建蛇洞
        CreatSnakeHole();
        StopWatch("蛇洞");


        tips = "正在生成竹林(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        //创建竹林。
        CreatRegio(20, 10, 10, objects[7], 4, 10, true);
        StopWatch("竹林");


        tips = "正在生成水(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        //创建水
        CreatWater(60);
        StopWatch("水");


        tips = "正在生成物品(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        //创建
        CreatHideItem();
        StopWatch("隐藏物");


        tips = "正在生成树林(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        // The second call below refills the same tree grid; cells taken by this run are already 1,
        // so CreatObject skips them.
        CreatTree(objects[3], 55, 1, this.transform.GetChild(2));
        StopWatch("树林");
        tips = "正在生成土地(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        //土地块，重载第一个参数
        CreatTree(objects[17], 55, 2, this.transform.GetChild(8));
        StopWatch("土地");


        tips = "正在生成大树(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        // CreatCommon's second argument is a percent chance per free inner cell, so 3 places about
        // three objects per hundred free cells.
        CreatCommon(objects[4], 3);
        tips = "正在生成花(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        CreatCommon(objects[5], 2);
        tips = "正在生成草(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        CreatCommon(objects[6], 5);
        tips = "正在生成石头(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        CreatCommon(objects[16], 3);
        StopWatch("杂项");


        tips = "正在设置地形(" + stepNow + "/" + stepMax + ")";
        stepNow++;
        yield return null;
        SetAutoTerrain();
        StopWatch("设置自动地形");

        tips = "Over";
        stepNow++;
        yield return null;
    }
    #endregion
    /// <summary>
    /// 创建草地
    /// </summary>
    void CreatNewGround()
    {
        //创建一个存储地面的对象
        GameObject t_ground = new GameObject("Ground");
        // Builds the ground from large tiles rather than one per cell: a num×num grid with num =
        // width/10 + 1, each tile's side length w read from its SpriteMerge. The tiles go under a
        // new Ground object that carries a ChildOptimization with dis 50, and they start inactive.
        t_ground.transform.SetParent(transform);
        t_ground.AddComponent<ChildOptimization>();
        t_ground.GetComponent<ChildOptimization>().dis = 50;
       
        //初始化地面:
        int num = width / 10+1;
        //创建地面网格的数量：
        for (int i = 0; i < num; i++)
        {
            for (int j = 0; j < num; j++)
            {
                //地面单位
                //从单位的材质球上获取地面单位的边长
                GameObject go = Instantiate(objects[18]);
                int w = go.GetComponent<SpriteMerge>().width;
                // Tile centre: with width = 100 and w = 10, i = 0 gives -50 + 0.5 + 4 = -45.5 and
                // i = 10 gives 54.5. The same width-based count is used on both axes.
                Vector3 t_p = new Vector3(-width / 2 + i* w + 0.5f+(w/2-1), -height / 2 + j* w + 0.5f+(w/2-1), 0);
                go.transform.position = t_p;

                go.transform.SetParent(t_ground.transform);
                go.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Places an entry on a random free cell, then instantiates the CityLevel5 prefab from
    /// Resources beside this world. The scene is hidden, and its name is stored in the entry's
    /// ChangeMap, so the two are linked by name. SetRandomGameObject does not mark the entry's
    /// cell.
    /// </summary>
    void CreatCity5()
    {
        
        GameObject t_entry = Instantiate(objects[15]);
        SetRandomGameObject(t_entry);
        t_entry.transform.SetParent(transform.Find("五级城镇"));
        //创建新的子场景
        GameObject t_scene = (GameObject)Resources.Load("RandomMap/CityLevel5");
        t_scene = Instantiate(t_scene, new Vector3(0, 0, 0), Quaternion.identity);
        // Parented to this world's parent at sibling index 0 and then deactivated, so it waits
        // beside this world.
        t_scene.transform.SetParent(transform.parent);
        t_scene.name = t_scene.GetComponent<RandomCity>().GetRandomName();
        print("名字是："+t_scene.GetComponent<RandomCity>().GetRandomName());
        t_scene.transform.SetSiblingIndex(0);
        t_scene.SetActive(false);
        //初始化入口的目的地
        t_entry.GetComponent<ChangeMap>().mapName = t_scene.name;
        
    }
    /// <summary>
    /// Collects candidate cells from the inverted grid CreatWall leaves, where 1 is wall and 0 is
    /// open. It then places width/10 copies of objects[12] on random candidates and marks each cell
    /// 1. The scan runs from 1 to below width - 2 and height - 2, so neighbour reads never leave
    /// the grid.
    /// </summary>
    void CreatSnakeHole()
    {
        List<Vector2> t_sHolePoint = new List<Vector2>();
        for (int x = 1; x < width - 2; x++)
        {
            for (int y = 1; y < height - 2; y++)
            {
                //当前的位置没有被占领
                if (map[x, y]==0)
                {
                   //当前的区域没有被墙包围，即当前的位置有可以行走的地板
                        //当前的区域左右或者上下有一对没有墙:
                        //满足两个条件，当前的区域可以作为蛇洞生成的地方。
                        if (map[x-1, y]!=1||map[x+1, y]!=1)
                        {
                        if (map[x, y - 1] != 1 || map[x, y + 1] != 1)
                            {
                            //新增加判定，判定当前蛇洞生产地点处于地图的边缘
                            if (map[x,y-1]!=1)
                            {
                                //可以生成蛇洞的条件
                                //当前点的上下左右两个位置一个为墙，一个为空
                                int t_wallCount = 0;
                                // Combined with the checks above (lower neighbour not a wall, left
                                // and right not both walls), a count of 2 occurs only when the
                                // upper neighbour and exactly one side neighbour are walls.
                                if (map[x, y + 1] == 1)
                                {
                                    t_wallCount++;
                                }
                                if (map[x, y - 1] == 1)
                                {
                                    t_wallCount++;
                                }
                                if (map[x + 1, y] == 1)
                                {
                                    t_wallCount++;
                                }
                                if (map[x - 1, y] == 1)
                                {
                                    t_wallCount++;
                                }
                                if (t_wallCount == 2 || t_wallCount == 3)
                                {
                                    t_sHolePoint.Add(new Vector2(x, y));
                                }
                            }
                            }
                        }
                    
                }

            }
        }
        
        

        // Each pick removes its candidate, so no cell is used twice. The list must hold at least
        // width/10 entries, because with an empty list Random.Range(0, 0) returns 0 and indexing
        // it throws.
        for (int i = 0; i < width/10; i++)
        {
            int index = Random.Range(0, t_sHolePoint.Count);

            int x = (int)t_sHolePoint[index].x;
            int y = (int)t_sHolePoint[index].y;

            GameObject t_snake = Instantiate(objects[12]);
            SetGameObjectPosition(t_snake, new Vector2(x, y));
            t_snake.transform.SetParent(transform.Find("隐藏要素"));
            map[x, y] = 1;

            //移除当前位置。
            t_sHolePoint.Remove(t_sHolePoint[index]);
        }
    }
    /// <summary>
    /// 创建墙
    /// </summary>
    void CreatWall(int r = 60)
    {
        //需要挖出的空地数量
        int t_target = (int)(width * height * (r / 100f));
        // t_target is the number of cells to carve: width = height = 100 with r = 60 gives 6000.
        // Carved cells hold 1 until the inversion near the end turns them into 0 (open) and the
        // rest into 1 (wall). The count starts at 2 after the centre is carved, so the loop stops
        // once t_target - 2 more cells are carved.
        int t_count = 0;
        //四个挖掘点，都从地图中心出发
        int[] t_digX = { width / 2, width / 2, width / 2, width / 2 };
        int[] t_digY = { height / 2, height / 2, height / 2, height / 2 };
        map[t_digX[0], t_digY[0]] = 1;
        t_count += 2;
        do
        {
            //每个挖掘点随机走一步
            for (int k = 0; k < 4; k++)
            {
                // Each digger tries up to five random directions and takes the first that stays on
                // the grid. The vertical part of that move is always applied; the horizontal part
                // is applied only into an uncarved cell or on the fifth try.
                for (int n = 0; n < 5; n++)
                {
                    int t_dx = 0;
                    int t_dy = 0;
                    switch (Random.Range(0, 4))
                    {
                        case 0:
                            t_dy = 1;
                            break;
                        case 1:
                            t_dy = -1;
                            break;
                        case 2:
                            t_dx = -1;
                            break;
                        case 3:
                            t_dx = 1;
                            break;
                    }
                    if (t_digX[k] + t_dx < width && t_digY[k] + t_dy < height && t_digX[k] + t_dx >= 0 && t_digY[k] + t_dy >= 0)
                    {
                        if (map[t_digX[k] + t_dx, t_digY[k] + t_dy] == 0 || n == 4)
                        {
                            t_digX[k] += t_dx;
                        }
                        t_digY[k] += t_dy;
                        break;
                    }
                }
            }
            //挖出空地
            for (int k = 0; k < 4; k++)
            {
                // Diggers may share or revisit cells; only newly carved cells add to the count.
                if (map[t_digX[k], t_digY[k]] == 0)
                {
                    map[t_digX[k], t_digY[k]] = 1;
                    t_count++;
                }
            }
        }
        while (t_count < t_target);

        //周围空地较多的位置也挖开
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Widening pass: an uncarved cell with more than four carved cells in its 3×3
                // block is carved too, with off-grid cells counting as uncarved. The grid is
                // updated in place, so cells carved earlier in the scan count toward later ones.
                if (map[x, y] == 0)
                {
                    int t_carvedCount = 0;
                    for (int i = x - 1; i < x + 2; i++)
                    {
                        for (int j = y - 1; j < y + 2; j++)
                        {
                            if (i >= 0 && i < width && j >= 0 && j < height && map[i, j] == 1)
                            {
                                t_carvedCount++;
                            }
                        }
                    }
                    if (t_carvedCount > 4)
                    {
                        map[x, y] = 1;
                    }
                }
            }
        }
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                
                // Type 0 keeps these cells at 0, so the inversion below turns exactly these cells
                // into walls.
                if (map[x, y] == 0)
                {
                    CreatObject(objects[1], x, y, 0,transform.GetChild(1));
                }
            }
        }
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (map[x, y] == 0)
                {
                    map[x, y] = 1;
                }
                else
                {
                    map[x, y] = 0;
                }
            }
        }


        #region 创建外壁
        // Twelve rings of objects[19] just outside the grid: ring i lies at distance i + 1, with x
        // running from -(i+1) to width + i. SetGameObjectPosition accepts off-grid cells, so these
        // rings never touch map.
        for (int i = 0; i < 12; i++)
        {
            for (int x = -(i + 1); x < width + (i + 1); x++)
            {
                for (int y = -(i + 1); y < height + (i + 1); y++)
                {
                    if (x == -(i + 1) || x == width + i || y == -(i + 1) || y == height + i)
                    {
                        GameObject t_g = Instantiate(objects[19]);
                        SetGameObjectPosition(t_g, new Vector2(x, y));
                        t_g.transform.SetParent(transform.Find("外壁"));

                    }
                }
            }
        }
        #endregion
        #region 创建墙
        // Four rings along the grid edge, working inward. CreatObject skips cells already at 1, so
        // pieces land only on edge cells that ended up open, and those cells become 2. On ring 0
        // the first call writes 2 and the second still places, because 2 is not 1.
        for (int i = 0; i < 4; i++)
        {
            for (int x = i; x < width - i; x++)
            {
                for (int y = i; y < height - i; y++)
                {
                    if (x == i || x == (width - 1) - i || y == i || y == (height - 1) - i)
                    {
                        //1、黑色的框框
                        if (i == 0)
                        {
                            CreatObject(objects[19], x, y, 2, transform.GetChild(1));
                        }
                        //2、屏障，防止触发外部区域物体。
                        CreatObject(objects[20], x, y, 2, transform.GetChild(1));

                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// 创建隐藏物品
    /// </summary>
    void CreatHideItem()
    {
        // Fixed-count items are placed first, then width-scaled ones. Width = 100 gives 10 of
        // objects[21], 10 of objects[22] and 3 nests, since (int)(100/100f*3) = 3. Width = 150
        // gives 15, 15 and 4. Each placement searches until it finds a free block, so the grid
        // must keep enough of them.
        CreatCrossItem(objects[8]);//壁画
        CreatCrossItem(objects[9]);//雕像
        for (int i = 0; i < 10; i++)//用于创建建筑材料坑
        {
            CreatCrossItem(objects[10]);
        }
        for (int i = 0; i < 5; i++)//创建毒池
        {
            CreatCrossItem(objects[11]);
        }
        {
            CreatCrossItem(objects[13]);//创建隐藏商店
        }
        for (int i = 0; i < width / 10; i++)
        {
            CreatCrossItem(objects[21]);//创建烤肉点
        }

        for (int i = 0; i < (int)(width / 10f); i++)
        {
            CreatCrossItem(objects[22]);//创建骨头
        }
        //打桩创建蜂巢
        for (int i = 0; i < (int)(width / 100f * 3); i++)
        {
            CreateQueenBeeNest();
        }

        //创建云
        CreatNinthItem(objects[24]);
    }
    /// <summary>
    /// Places objects[23] on a free 3×3 block through CreatNinthItem.
    /// </summary>
    void CreateQueenBeeNest()
    {
        CreatNinthItem(objects[23]);
    }
    /// <summary>
    /// Draws random centres in [5, width - 5) × [5, height - 5) until the centre and its four
    /// orthogonal neighbours are all 0. It then places g under 隐藏要素 and marks those five cells 1.
    /// The search has no attempt limit, so it never returns while no such cross is free.
    /// </summary>
    void CreatCrossItem(GameObject g)
    {
        int t_x, t_y;
        //创建池子需要的位置有五个快
        do
        {
            //以十字创建
            t_x = Random.Range(5, width - 5);
            t_y = Random.Range(5, height - 5);
        }
        while (map[t_x, t_y] != 0 || map[t_x - 1, t_y] != 0 || map[t_x + 1, t_y] != 0 || map[t_x, t_y - 1] != 0 || map[t_x, t_y + 1] != 0);

        //交叉状的物品
        GameObject t_g = Instantiate(g);
        SetGameObjectPosition(t_g, new Vector2(t_x, t_y));
        t_g.transform.SetParent(transform.Find("隐藏要素"));
        //标记池子
        map[t_x, t_y] = 1;
        map[t_x - 1, t_y] = 1;
        map[t_x + 1, t_y] = 1;
        map[t_x, t_y - 1] = 1;
        map[t_x, t_y + 1] = 1;
    }
    /// <summary>
    /// Same as CreatCrossItem, but it requires and then marks the whole 3×3 block around the
    /// centre.
    /// </summary>
    void CreatNinthItem(GameObject g)
    {
        int t_x, t_y;
        //创建池子需要的位置有九个快
        do
        {
            t_x = Random.Range(5, width - 5);
            t_y = Random.Range(5, height - 5);
        }
        while (map[t_x, t_y] != 0 || map[t_x - 1, t_y] != 0 || map[t_x + 1, t_y] != 0 || map[t_x, t_y - 1] != 0 || map[t_x, t_y + 1] != 0 || map[t_x - 1, t_y + 1] != 0 || map[t_x + 1, t_y + 1] != 0 || map[t_x - 1, t_y - 1] != 0 || map[t_x + 1, t_y - 1] != 0);
        //创建池子
        GameObject t_g = Instantiate(g);
        SetGameObjectPosition(t_g, new Vector2(t_x, t_y));
        t_g.transform.SetParent(transform.Find("隐藏要素"));
        //标记池子
        map[t_x, t_y] = 1;
        map[t_x - 1, t_y] = 1;
        map[t_x + 1, t_y] = 1;
        map[t_x, t_y - 1] = 1;
        map[t_x, t_y + 1] = 1;
        map[t_x - 1, t_y + 1] = 1;
        map[t_x + 1, t_y + 1] = 1;
        map[t_x - 1, t_y - 1] = 1;
        map[t_x + 1, t_y - 1] = 1;
    }
    #region 对象随机放置
    /// <summary>
    /// 设置随机种族敌人
    /// </summary>
    public void SetRandomEnemy(GameObject g)
    {
        // Parenting under 怪物 is what makes the object count toward nowEnemy. The cell is not
        // marked, so several monsters can share one cell.
        SetRandomGameObject(g);
        g.transform.SetParent(transform.Find("怪物"));
    }
    /// <summary>
    /// 在水边生成物体
    /// </summary>
    /// <param name="g"></param>
    public void SetRandomPositionNearWater(GameObject g)
    {
        // Snapshot taken once, so every try checks the same set of objects.
        MapObjectInfo[] allItem=transform.GetComponentsInChildren<MapObjectInfo>();
        // Each try picks a random cell. It succeeds when the cell is 0 and some object named 水 has
        // stored coordinates within one cell on both axes, diagonals included. After 1000 failed
        // tries it prints and returns, leaving g where it was.
        int tries = 0;//循环计数器
        while (true)
        {
            tries++;
            int x = Random.Range(0, width);
            int y = Random.Range(0, height);
            bool placed = false;//成功标记
            //判断这里可以放置
            if (map[x, y]==0)
            {
                //检测水边
                for (int i = 0; i < allItem.Length; i++)
                {
                    // Matched by exact object name; objects with any other name are never treated
                    // as water.
                    if (allItem[i].name=="水")
                    {
                        if (Mathf.Abs(allItem[i].x-x)<=1 && Mathf.Abs(allItem[i].y-y)<=1)
                        {
                            SetGameObjectPosition(g, new Vector2(x, y));
                            g.transform.SetParent(transform.Find("怪物"));
                            placed = true;
                            break;
                        }
                    }
                }
            }
           
            if (placed)
            {
                break;
                
            }
            else
            {
                if (tries >= 1000)
                {
                    print("循环超过1000次，放弃了寻找");
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 设置物体在一个随机位置
    /// </summary>
    /// <param name="g"></param>
    public void SetRandomGameObject(GameObject g)
    {
        // Samples the whole grid until it hits a 0 cell, with no attempt limit. The cell is not
        // marked, so callers that need it reserved must write map themselves.
        int x, y;
        do
        {
            x = Random.Range(0, width);
            y = Random.Range(0, height);
        }
        while (map[x, y] != 0);
        SetGameObjectPosition(g, new Vector2(x, y));
    }
    /// <summary>
    /// 设置游戏物体的位置
    /// </summary>
    /// <param name="g"></param>
    /// <param name="p"></param>
    public void SetGameObjectPosition(GameObject g,Vector2 p)
    {
        // Same cell-to-world mapping as CreatObject; off-grid cells are allowed, and CreatWall's
        // outer rings use them. The parent becomes this object, so callers reparent afterwards.
        p = new Vector2(-width / 2 + p.x + 0.5f, -height / 2 + p.y + 0.5f);
        g.transform.position = p;
        g.transform.parent = transform;
    } 
    #endregion
    /// <summary>
    /// Picks a random interior cell whose five-cell cross is 0, as CreatCrossItem does, but only
    /// moves the player there and leaves map unchanged. The search has no attempt limit.
    /// </summary>
    public void SetPlayer()
    {
        int x, y;//标记挖到的坐标
        do
        {
            x = Random.Range(5, width - 5);
            y = Random.Range(5, height - 5);
        }
        while (map[x, y] != 0 || map[x - 1, y] != 0 || map[x + 1, y] != 0 || map[x, y - 1] != 0 || map[x, y + 1] != 0);//对象与其他物品的距离

        SetPlayerWorldCoordinate(new Vector2(x, y));
    }
    /// <summary>
    /// 设置玩家在世界坐标上的位置
    /// </summary>
    public void SetPlayerWorldCoordinate(Vector2 coordinate)
    {
        // Takes a cell, not a world position. With width = height = 100, cell (10, 20) gives world
        // (-39.5, -29.5, 0).
        float x = coordinate.x;
        float y = coordinate.y;

        Vector3 t_p = new Vector3(-width / 2 + x + 0.5f, -height / 2 + y + 0.5f, 0);

        GameObject t_player = GameObject.Find("Player");

        t_player.transform.position = t_p;

        //如果传送进入场景，还要修改摄像机的位置。、
        Camera.main.transform.position = t_player.transform.position;

    }
    /// <summary>
    /// 生成是否完成
    /// </summary>
    /// <returns></returns>
    public bool IsOver()
    {
        // True once Creat has made all stepMax increments; the last one comes after the final
        // generator step.
        if (stepNow>=stepMax)
        {
            
            return true;
        }
        return false;
    }
    /// <summary>
    /// 二维数组下标
    /// </summary>
    /// <param name="a"></param>
    /// <param name="g"></param>
    /// <returns></returns>
    Vector2 TDArrayIndex(GameObject[,] a, GameObject g)
    {
        // Row-major search for g by reference. Returns the first (i, j) that holds it, or (-1, -1)
        // when it is absent, which CreatRegio checks for.
        Vector2 r = new Vector2(-1, -1);
        for (int i = 0; i < a.GetLength(0); i++)
        {
            for (int j = 0; j < a.GetLength(1); j++)
            {
                if (a[i,j]==g)
                {
                    r = new Vector2(i, j);
                    break;
                }
            }
            if (r.x != -1)
            {
                break;
            }
        }
        return r;
    }
    /// <summary>
    /// Links entry to mapParent by name, moves c one cell outward in the entry's direction, marks
    /// that cell 1 and stores it in mapParent's RandomBamboo worldCoordinate at index direction.
    /// Direction 1 shifts x by -1, 2 shifts x by +1, 3 shifts y by -1 and 4 shifts y by +1.
    /// Example: a top entry at map cell (12, 30) with direction 4 marks and stores (12, 31). The
    /// shifted cell must lie inside map.
    /// </summary>
    void EntryProcessing(GameObject entry,int direction,Vector2 c,GameObject mapParent)
    {
        entry.GetComponent<ChangeMap>().mapName = mapParent.name;
        entry.GetComponent<ChangeMap>().direction = direction;//方向定位

        //将可进入方向的地图坐标改为占用
        switch (direction)
        {
            case 1:
                c.x -= 1;
                break;
            case 2:
                c.x += 1;
                break;
            case 3:
                c.y -= 1;
                break;
            case 4:
                c.y += 1;
                break;
        }
        map[(int)(c.x), (int)(c.y)] = 1;
        mapParent.GetComponent<RandomBamboo>().worldCoordinate[direction] = c;
    }
    /// <summary>
    /// 创建区域
    /// 区域需要竹林单位，创建时有几率生成竹林单位导致竹林区域向内发展
    /// </summary>
    /// <param name="r"></param>
    /// <param name="w"></param>
    /// <param name="h"></param>
    /// <param name="g"></param>
    /// <param name="child"></param>
    /// <param name="filter"></param>
    /// <param name="entrance"></param>
    void CreatRegio(int r,int w,int h,GameObject g,int child,int filter=1,bool entrance=false)
    {
        //创建区域等比缩放数组
        int[,] t_mark = new int[w, h];
        //创建周围有入口的物品的数组
        GameObject[,] t_entryObject = new GameObject[w, h];

        #region 创建数组

        //随机区域位置
        Vector2 t_p = RandomRatioPosition(w, h);
        // The patch is filled at r percent, smoothed filter times, and each cell left 0 gets a
        // copy of g and marks its map cell 1. The patch border starts at 1 and stays 1 under
        // smoothing, because off-patch neighbours count as walls (an edge cell already sees five).
        // Copies therefore appear only in the inner (w-2)×(h-2) cells. With entrance set, two
        // opposite edge pieces are swapped for entries to a new hidden scene.
        print("区域位置" + t_p);
        // Lower-left map cell of the patch. Patch cell (x,y) maps to map cell (t_offsetX+x,
        // t_offsetY+y).
        int t_offsetX = (int)t_p.x;
        int t_offsetY = (int)t_p.y;

        //创建区域等比缩放数组
        t_mark = RandomFillMap2(t_mark, r, w, h);
        print("进度1");


        //创建区域等比缩放数组
        for (int i = 0; i < filter; i++)
        {
            t_mark = SmoothMap2(t_mark, w, h);
        }
        //在区域等比缩放的数组里创建竹林
        for (int x = 0; x < w; x++)
        {
            for (int y = 0; y < h; y++)
            {
                if (t_mark[x, y] == 0)
                {
                    Vector3 t_p2 = new Vector3(-width / 2 + x + 0.5f + t_offsetX, -height / 2 + y + 0.5f + t_offsetY, 0);
                    // Copies are indexed by patch cell, so the entrance code can find edge pieces
                    // and map them back to grid cells.
                    t_entryObject[x, y] = Instantiate(g, t_p2, Quaternion.identity);
                    t_entryObject[x, y].transform.SetParent(transform.GetChild(child));
                    map[t_offsetX + x, t_offsetY + y] = 1;//竹子单位占用了原先的空位
                    
                }
            }
        }
        print("进度2");
        #endregion
        #region 创建入口
        //区域坐标
        //创建入口点
        if (entrance)
        {
            // Loaded from Resources, placed beside this world and deactivated. Its name combines
            // g.name with a number from 0 to 100, and EntryProcessing stores that name in each
            // entry.
            GameObject t_scene = (GameObject)Resources.Load("RandomMap/Bamboo");
            t_scene = Instantiate(t_scene, new Vector3(0, 0, 0), Quaternion.identity);
            t_scene.transform.SetParent(transform.parent);
            int t_num = Random.Range(0, 101);//将当前数组的随机数
            t_scene.name = g.name + "场景" + t_num;//将地图单位的名字和随机数合并，
            t_scene.transform.SetSiblingIndex(0);
            t_scene.SetActive(false);
            //实例化该场景物体

            int t_entryAxis = Random.Range(0, 2);//选择入口所在的方向
            // t_entryAxis chose the pair: 0 for top and bottom, 1 for left and right.
            List<GameObject> t_top = new List<GameObject>();
            List<GameObject> t_down = new List<GameObject>();
            List<GameObject> t_left = new List<GameObject>();
            List<GameObject> t_right = new List<GameObject>();

            //选择上下左右每个方向的第一个竹子

            //上
            int t_f_top = -1; ;
            // Scans rows from the top. The first row holding any piece becomes t_f_top, all of its
            // pieces are collected left to right, and the outer loop stops. The next three scans
            // do the same for the lowest row, the leftmost column and the rightmost column.
            for (int y = h - 1; y >= 0; y--)
            {
                for (int x = 0; x < w; x++)
                {
                    if (t_entryObject[x, y] != null)
                    {
                        if (t_f_top == -1)
                        {
                            t_f_top = y;
                        }
                    }
                    if (t_f_top != -1 && y != t_f_top)//检测x的遍历遍历完成了
                    {
                        break;
                    }
                    if (t_f_top != -1 && t_entryObject[x, t_f_top] != null)
                    {
                        t_top.Add(t_entryObject[x, t_f_top]);
                    }
                }
                if (t_f_top != -1)//检测y的遍历是否为找到了有效的遍历。
                {
                    break;
                }
            }

            //下
            int t_f_down = -1; ;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    if (t_entryObject[x, y] != null)
                    {
                        if (t_f_down == -1)
                        {
                            t_f_down = y;
                        }
                    }
                    if (t_f_down != -1 && y != t_f_down)
                    {
                        break;
                    }
                    if (t_f_down != -1 && t_entryObject[x, t_f_down] != null)
                    {
                        t_down.Add(t_entryObject[x, t_f_down]);
                    }
                }
                if (t_f_down != -1)
                {
                    break;
                }
            }

            //左
            int t_f_left = -1; ;
            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    if (t_entryObject[x, y] != null)
                    {
                        if (t_f_left == -1)
                        {
                            t_f_left = x;
                        }
                    }
                    if (t_f_left != -1 && x != t_f_left)
                    {
                        break;
                    }
                    if (t_f_left != -1 && t_entryObject[t_f_left, y] != null)
                    {
                        t_left.Add(t_entryObject[t_f_left, y]);
                    }
                }
                if (t_f_left != -1)
                {
                    break;
                }
            }

            //右
            int t_f_right = -1; ;
            for (int x = w - 1; x >= 0; x--)
            {
                for (int y = 0; y < h; y++)
                {
                    if (t_entryObject[x, y] != null)
                    {
                        if (t_f_right == -1)
                        {
                            t_f_right = x;
                        }
                    }
                    if (t_f_right != -1 && x != t_f_right)
                    {
                        break;
                    }
                    if (t_f_right != -1 && t_entryObject[t_f_right, y] != null)
                    {
                        t_right.Add(t_entryObject[t_f_right, y]);
                    }
                }
                if (t_f_right != -1)
                {
                    break;
                }
            }
            //上和下
            if (t_entryAxis == 0)
            {
                //上边
                //修改该目标地点对应的进入位置
                int index_top = Random.Range(0, t_top.Count);

                // Converts the chosen piece to patch coordinates, then adds the patch offset to
                // get its grid cell.
                Vector2 c = TDArrayIndex(t_entryObject, t_top[index_top]);
                if (c == new Vector2(-1, -1))
                {
                    print("竹林生成失败");
                    return;
                }
                c += new Vector2(t_offsetX, t_offsetY);
                //创建竹子入口
                GameObject t_entry_top = Instantiate(objects[14], t_top[index_top].transform.position, Quaternion.identity);
                t_entry_top.transform.SetParent(transform.GetChild(child));
                // The piece is replaced by the entry; its map cell stays 1.
                Destroy(t_top[index_top]);

                //初始化入口点的目的地
                EntryProcessing(t_entry_top, 4, c, t_scene);

                //下面
                //修改该目标地点对应的进入位置
                int index_down = Random.Range(0, t_down.Count);

                c = TDArrayIndex(t_entryObject, t_down[index_down]);
                if (c == new Vector2(-1, -1))
                {
                    print("竹林生成失败");
                    return;
                }
                c += new Vector2(t_offsetX, t_offsetY);
                //创建竹子入口
                GameObject t_entry_down = Instantiate(objects[14], t_down[index_down].transform.position, Quaternion.identity);
                t_entry_down.transform.SetParent(transform.GetChild(child));
                Destroy(t_down[index_down]);

                //初始化入口点的目的地
                EntryProcessing(t_entry_down, 3, c, t_scene);
                
            }
            else//左和右
            {
                //左
                //修改该目标地点对应的进入位置
                int index_left = Random.Range(0, t_left.Count);

                Vector2 c = TDArrayIndex(t_entryObject, t_left[index_left]);
                c += new Vector2(t_offsetX, t_offsetY);
                if (c == new Vector2(-1, -1))
                {
                    print("竹林生成失败");
                    return;

                }
                //创建竹子入口
                GameObject t_entry_left = Instantiate(objects[14], t_left[index_left].transform.position, Quaternion.identity);
                t_entry_left.transform.SetParent(transform.GetChild(child));
                Destroy(t_left[index_left]);

                //初始化入口点的目的地
                EntryProcessing(t_entry_left, 1, c, t_scene);
                //右
                //修改该目标地点对应的进入位置
                int index_right = Random.Range(0, t_right.Count);

                c = TDArrayIndex(t_entryObject, t_right[index_right]);
                if (c == new Vector2(-1, -1))
                {
                    print("竹林生成失败");
                    return;
                }
                c += new Vector2(t_offsetX, t_offsetY);
                //创建竹子入口
                GameObject t_entry_right = Instantiate(objects[14], t_right[index_right].transform.position, Quaternion.identity);
                t_entry_right.transform.SetParent(transform.GetChild(child));
                Destroy(t_right[index_right]);

                //初始化入口点的目的地
                EntryProcessing(t_entry_right, 2, c, t_scene);
            }
        }

        #endregion
    }
    /// <summary>
    /// 创建区域内是否包含足够数量的点位
    /// </summary>
    bool EmptyRatio(int x,int y,int w,int h,int r)
    {
        // Counts free cells in the w×h block starting at (x,y), with off-grid cells counted as not
        // free. It compares the count with the integer threshold w*h*r/100: a 10×10 block with r =
        // 60 needs at least 60 free cells.
        int t_num = 0;
        int t_allNum = w * h * r/100;
        //检测待创建区域的所以点位的情况
        for (int t_x = x; t_x < x + w; t_x++)
        {
            for (int t_y = y; t_y < y + h; t_y++)
            {
                if (t_x >= 0 && t_y >= 0 && t_x < width && t_y < height && map[t_x, t_y] == 0)
                {
                    t_num++;
                }
            }
        }
        if (t_num>=t_allNum)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 创建区域
    /// </summary>
    /// <param name="g"></param>
    public void CreatGroud(GameObject g,GameObject mapParent=null,int w=0,int h=0)
    {
        // Zero means the full grid size. Tiles are centred using the full width and height, so a
        // smaller w covers the lower-left corner: with width = 100 and w = 20, tiles run from x =
        // -49.5 to -30.5. map is not touched.
        w = w == 0 ? width : w;
        h = h == 0 ? height : h;
        if (mapParent==null)
        {
            mapParent = gameObject;
        }
        GameObject t_ground = new GameObject("Ground");
        t_ground.transform.SetParent(mapParent.transform);
        //初始化地面:
        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                //地面单位
                Vector3 t_p = new Vector3(-width / 2 + i + 0.5f, -height / 2 + j + 0.5f, 0);
                Instantiate(g, t_p, Quaternion.identity).transform.SetParent(t_ground.transform);
            }
        }
    }
    /// <summary>
    /// 创建通用物品
    /// </summary>
    void CreatCommon(GameObject g,int r=1)
    {
        // Skips the outer ring and gives each free inner cell an r percent chance, since
        // Random.Range(0, 100) returns 0 to 99. Chosen cells are marked 1. The copies are created
        // directly under child 3, so they are in neither allChilds nor allGameObjects and get no
        // auto-terrain mask.
        for (int x = 1; x < width - 1; x++)
        {
            for (int y = 1; y < height - 1; y++)
            {
                if (map[x,y]==0)
                {
                    if (Random.Range(0,100)<r)
                    {
                        Vector3 t_p = new Vector3(-width / 2 + x + 0.5f, -height / 2 + y + 0.5f, 0);
                        Instantiate(g, t_p, Quaternion.identity).transform.SetParent(transform.GetChild(3));
                        map[x, y] = 1;
                    }
                   
                }
            }
        }
        

    }
    /// <summary>
    /// 创建地块
    /// </summary>
    void CreatTree(GameObject g,int r=60,int type=1,Transform t=null)
    {
        
        // r is the chance that a cell starts as 1, which blocks placement, so r = 55 leaves about
        // 45 percent of interior cells as candidates before smoothing. The grid border is always
        // 1, so no tile lands on the map edge.
        RandomFillMap(tree, r);//创建随机地块

        //平滑地形
        for (int i = 0; i < 1; i++)
        {
            SmoothMap(tree);
        }

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (tree[x, y] == 0 && map[x,y]==0)
                {
                    CreatObject(g, x, y, type, t);
                }
            }
        }
    }
    /// <summary>
    /// 创建水
    /// </summary>
    void CreatWater(int r=60)
    {
        // Same pattern as CreatTree with two smoothing passes. It places objects[2] with type 2
        // under child 0; steps that require 0 later avoid those cells.
        RandomFillMap(water, r);//创建随机水
        //平滑地形
        for (int i = 0; i < 2; i++)
        {
            SmoothMap(water);
        }

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (water[x, y] == 0 && map[x,y]==0)
                {
                    CreatObject(objects[2], x, y, 2,transform.GetChild(0));
                }
            }
        }
    }
    /// <summary>
    /// Fills at 47 percent and smooths five times, then places objects[1] where mountain is 1, the
    /// opposite polarity of the tree and water generators, and only on free cells. The copies are
    /// created directly, so they are not registered for auto-terrain.
    /// </summary>
    void CreatMountain()
    {
        RandomFillMap(mountain, 47);//创建随机山

        //平滑地形
        for (int i = 0; i < 5; i++)
        {
            SmoothMap(mountain);
        }

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Vector3 t_p = new Vector3(-width / 2 + x + 0.5f, -height / 2 + y + 0.5f, 0);
                if (mountain[x, y] == 1 && map[x,y]==0)
                {
                    Instantiate(objects[1], t_p, Quaternion.identity).transform.SetParent(transform.GetChild(2));
                    map[x, y] = 1;
                }
            }
        }
    }
    #region 跟主地图有关的方法
    /// <summary>
    /// 随机返回一个大于该地图的范围的空地的第一个位置。
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    /// <returns></returns>
    Vector2 RandomRatioPosition(int w,int h)
    {

        // Tries up to 10001 random lower-left corners, with x in [0, width - w - 1) and y in [0,
        // height - h - 1). It returns the first corner whose whole w×h block is 0; if none is
        // found, it returns the last corner tried, whether free or not.
        int i = 0;
        int x;
        int y;
        {
            do
            {
                i++;
                x = Random.Range(0, width - w-1);
                y = Random.Range(0, height - h-1);

                //检测是否符合条件
                //判断这个区域没有被其他单位占领
                bool t_free = true;
                for (int j = 0; j < w; j++)
                {
                    for (int k = 0; k < h; k++)
                    {
                        if (map[j + x, k + y] != 0)//这个区域有一个位置被占领了
                        {
                            t_free = false;
                        }
                    }
                }
                if (t_free)
                {
                    return new Vector2(x, y);
                }

            }
            while (i <= 10000);

        }
        return new Vector2(x, y);
    } 
    #endregion
    #region 细胞生成
    /// <summary>
    /// 随机创建地形
    /// </summary>
    void RandomFillMap(int[,] a, int r = 45)
    {
        // Border cells are forced to 1, and every other cell becomes 1 with r percent chance: r =
        // 45 gives 45 in 100.
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
                {
                    a[x, y] = 1;
                }
                else
                {
                    a[x, y] = Random.Range(0, 100) < r ? 1 : 0;
                }
            }
        }
    }
    /// <summary>
    /// 随机创建地形
    /// </summary>
    public int[,] RandomFillMap2(int[,] a, int r, int w, int h)
    {
        // Patch version of RandomFillMap: it fills and returns the array it was given, forcing the
        // w×h patch border to 1.
        for (int x = 0; x < w; x++)
        {
            for (int y = 0; y < h; y++)
            {
                if (x == 0 || x == w - 1 || y == 0 || y == h - 1)
                {
                    a[x, y] = 1;
                }
                else
                {
                    a[x, y] = Random.Range(0, 100) < r ? 1 : 0;
                }
            }
        }
        return a;
    }
    /// <summary>
    /// 平滑地形
    /// </summary>
    void SmoothMap(int[,] a)
    {
        // One cellular-automaton pass: more than four walls among the eight neighbours makes a
        // cell 1, fewer than four makes it 0, and exactly four leaves it unchanged. Updates happen
        // in place, so cells already processed feed into their later neighbours.
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                int t_wallCount = GetSurroundingWalls(a, x, y);
                if (t_wallCount > 4)
                {
                    a[x, y] = 1;
                }
                else if (t_wallCount < 4)
                {
                    a[x, y] = 0;
                }
            }
        }
    }
    /// <summary>
    /// 平滑地形
    /// </summary>
    public int[,] SmoothMap2(int[,] a, int w, int h)
    {
        // Same rule on a w×h patch; returns the array it changed.
        for (int x = 0; x < w; x++)
        {
            for (int y = 0; y < h; y++)
            {
                int t_wallCount = GetSurroundingWalls2(a, x, y, w, h);
                if (t_wallCount > 4)
                {
                    a[x, y] = 1;
                }
                else if (t_wallCount < 4)
                {
                    a[x, y] = 0;
                }
            }
        }
        return a;
    }

    private int GetSurroundingWalls(int[,] a, int posX, int posY)
    {
        // Sums the eight neighbours' values and counts each off-grid neighbour as a wall, so a
        // corner cell starts with 5 and an edge cell with 3. Because values are summed directly,
        // the grid must hold only 0 and 1.
        int t_wallCount = 0;
        for (int x = posX - 1; x <= posX + 1; x++)
        {
            for (int y = posY - 1; y <= posY + 1; y++)
            {
                if (x >= 0 && x < width && y >= 0 && y < height)//确定没有的出界
                {
                    if (x != posX || y != posY)//这个条件是固定的，除了中心单位，其余的都计算进去，合计为8个
                    {
                        t_wallCount += a[x, y];
                    }
                }
                else//未确定的条件都判定是墙加进去。
                {
                    t_wallCount++;
                }
            }
        }
        return t_wallCount;
    }
    private int GetSurroundingWalls2(int[,] a, int posX, int posY, int w, int h)
    {
        // Same count, but bounded by the patch size w×h instead of the world grid.
        int t_wallCount = 0;
        for (int x = posX - 1; x <= posX + 1; x++)
        {
            for (int y = posY - 1; y <= posY + 1; y++)
            {
                if (x >= 0 && x < w && y >= 0 && y < h)//确定没有的出界
                {
                    if (x != posX || y != posY)//这个条件是固定的，除了中心单位，其余的都计算进去，合计为8个
                    {
                        t_wallCount += a[x, y];
                    }
                }
                else//未确定的条件都判定是墙加进去。
                {
                    t_wallCount++;
                }
            }
        }
        return t_wallCount;
    } 
    #endregion


}
