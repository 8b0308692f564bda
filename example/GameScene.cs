using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene, built in code as the editor's scene file would hold it: the managers, the
/// player, the main camera, the canvas, the settings panel and the random world with its prefabs.
/// Art is blank placeholders. Call Build inside Engine.LoadScene so every field is set before Awake.
/// </summary>
public static class GameScene
{
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>A blank sprite whose texture has the given size.</summary>
    public static Sprite Blank(int w = 32, int h = 32) => Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 32);

    /// <summary>A blank clip as the editor's animation asset holds it: played while `condition` is true (null: while
    /// enabled), its events sent to the object's scripts at their times.</summary>
    public static AnimationClip Clip(string name, string condition, float length, bool loop, params AnimationEvent[] events) =>
        new AnimationClip { name = name, condition = condition, length = length, isLooping = loop, events = events };

    public static AnimationEvent Event(float time, string method, float floatParameter = 0, int intParameter = 0) =>
        new AnimationEvent { time = time, functionName = method, floatParameter = floatParameter, intParameter = intParameter };

    /// <summary>A prefab with a blank sprite and the given components.</summary>
    static GameObject Prefab(string name, params Type[] components) => Engine.Prefab(name, g =>
    {
        g.AddComponent<SpriteRenderer>().sprite = Blank();
        foreach (Type t in components) g.AddComponent(t);
    });

    /// <summary>A prefab whose tile is picked by its neighbours; the atlas is cut from a 64x96 sprite.</summary>
    static GameObject Terrain(string name, int id, bool mountain = false)
    {
        GameObject g = Prefab(name, typeof(AutoTerrain), typeof(MapObjectInfo));
        g.GetComponent<SpriteRenderer>().sprite = Blank(64, 96);
        g.GetComponent<AutoTerrain>().id = id;
        g.GetComponent<AutoTerrain>().mountain = mountain;
        g.GetComponent<MapObjectInfo>().name = name;
        return g;
    }

    /// <summary>The player with the parts its scripts look up: the GameManager that hands it out, and the
    /// joystick and experience bar on the canvas.</summary>
    public static GameObject Player(Transform canvas)
    {
        var rocker = Make("虚拟摇杆BG", canvas, typeof(RectTransform), typeof(Image));
        ((RectTransform)rocker.transform).sizeDelta = new Vector2(200, 200);
        Make("摇杆", rocker.transform, typeof(RectTransform), typeof(Image), typeof(UIVirtualRocker));
        var exp = Make("ExpStrip", canvas, typeof(RectTransform), typeof(Slider), typeof(ExpStrip)).GetComponent<ExpStrip>();
        exp.bg = Add<Image>("bg", exp.transform);
        exp.fill = Add<Image>("fill", exp.transform);
        exp.bfbt = Add<Text>("bfbt", exp.transform);
        Make("GameManager", null, typeof(GameManager));
        var p = Make("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Attribute), typeof(Move), typeof(Player));
        p.tag = "Player";
        // Off the map until the loading screen places it, so it touches no entrance while the world is built.
        p.transform.position = new Vector3(0, 10000);
        p.GetComponent<Rigidbody2D>().drag = 2;
        var whole = Make("整体", p.transform, typeof(SpriteRenderer));
        foreach (string part in new[] { "脑袋", "身体" })
        {
            var g = Make(part, whole.transform, typeof(SpriteRenderer), typeof(Animator));
            for (int i = 0; i < 3; i++) Make("槽" + i, g.transform);
        }
        // The body's run clip bobs the player up and back down each step.
        var body = whole.transform.Find("身体").gameObject;
        body.AddComponent<RunUpDown>();
        body.GetComponent<Animator>().clips = new[] { Clip("跑", "IsRun", 0.4f, true, Event(0.1f, "RunUp", 0.1f), Event(0.3f, "RunDown", 0.1f)) };
        Make("Weapon", p.transform);
        var attr = p.GetComponent<Attribute>();
        attr.Tape = Attribute.ObjectTape.玩家;
        attr.MHP = attr.HP = attr.inherent[0] = 100;
        attr.MAP = attr.inherent[1] = 50;
        attr.APR = 2;
        var move = p.GetComponent<Move>();
        move.weightBearing = move.weightBearingInherent = 50;
        var pl = p.GetComponent<Player>();
        pl.bag = ScriptableObject.CreateInstance<Knapsack>();
        pl.equips = ScriptableObject.CreateInstance<Knapsack>();
        pl.weapons = ScriptableObject.CreateInstance<Knapsack>();
        pl.skills = ScriptableObject.CreateInstance<Knapsack>();
        pl.features = ScriptableObject.CreateInstance<Knapsack>();
        pl.levelExp = new[] { 0, 10, 20, 30 };
        return p;
    }

    /// <summary>The ad prompt, inactive until UIManager opens it.</summary>
    public static UIPlayAd AdPrompt(UIManager ui, Transform canvas)
    {
        var ad = Add<UIPlayAd>("广告", canvas);
        ad.tips = Add<Text>("提示", ad.transform);
        ad.gameObject.SetActive(false);
        ui.adGO = ad.gameObject;
        return ad;
    }

    /// <summary>The settings screen: size and enemy count, and the easy-mode button.</summary>
    public static MapSettings Settings(Transform canvas, RandomWorld world)
    {
        var settings = Add<MapSettings>("MapSettings", canvas);
        settings.mapSizeText = Add<Text>("大小", settings.transform);
        settings.enemyNumText = Add<Text>("数量", settings.transform);
        settings.rw = world;
        var bg = Make("BG", settings.transform);
        var label = Add<Text>("傻瓜模式", bg.transform);
        label.text = "傻瓜模式";
        Make("按钮", label.transform, typeof(Image), typeof(ChangeSprite)).GetComponent<ChangeSprite>().changeSprite = Blank();
        return settings;
    }

    /// <summary>The skill bar: three buttons, each a handle with a cooldown overlay, and the fixed skill bag behind it.</summary>
    public static UIUseSkill SkillBar(Transform canvas)
    {
        var bar = Add<UIUseSkill>("技能栏", canvas);
        for (int i = 0; i < 3; i++)
        {
            var slot = Make("技能" + i, bar.transform, typeof(RectTransform), typeof(ItemReceive));
            ((RectTransform)slot.transform).sizeDelta = new Vector2(200, 200);
            var handle = Make("按钮", slot.transform, typeof(RectTransform), typeof(Image), typeof(Button));
            var cd = Make("冷却", handle.transform, typeof(RectTransform), typeof(Image));
            Make("时间", cd.transform, typeof(RectTransform), typeof(Text));
            cd.SetActive(false);
        }
        var manager = Add<UISkillManeger>("UISkillManager", canvas);
        manager.skillUI = bar.gameObject;
        manager.uiSkillKnapsack = ScriptableObject.CreateInstance<Knapsack>();
        manager.uiSkillKnapsack.fixedKnapsack = true;
        manager.uiSkillKnapsack.items.AddRange(new Item[3]);
        return bar;
    }

    /// <summary>The whole game scene.</summary>
    public static void Build()
    {
        var canvas = Make("Canvas", null, typeof(RectTransform)).transform;
        Player(canvas);
        Make("MapAutoTerrainManager", null, typeof(MapAutoTerrainManager));
        var audio = Add<AudioManager>("AudioManager");
        audio.bgmAS = audio.gameObject.AddComponent<AudioSource>();
        audio.bgsAS = audio.gameObject.AddComponent<AudioSource>();
        audio.seAS = audio.gameObject.AddComponent<AudioSource>();

        var camera = Make("Main Camera", null, typeof(Camera), typeof(CameraController), typeof(CameraShake));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -20);
        camera.GetComponent<CameraController>().Speed = 0.1f;

        var ui = Add<UIManager>("UIManager", canvas);
        ui.Canvas = canvas.gameObject;
        AdPrompt(ui, canvas);
        SkillBar(canvas);
        Make("KnapsackOpen", canvas, typeof(RectTransform), typeof(Image)).transform.position = new Vector3(1800, 1000);
        var weight = Make("负重条", canvas, typeof(RectTransform), typeof(Slider), typeof(UIWeightiao));
        weight.SetActive(false);
        ui.weightTiao = weight;

        var save = Make("存档物体");
        var world = Add<RandomWorld>("随机世界", save.transform);
        Add<MapManagerr>("MapManager").nowMap = world.gameObject;
        foreach (string child in new[] { "水", "墙", "树林", "杂项", "竹林", "怪物", "隐藏要素", "外壁", "土地", "五级城镇" })
            Make(child, world.transform);
        world.objects = Objects();
        Settings(canvas, world);
        Growth(ui, canvas);
    }

    /// <summary>The prefabs RandomWorld.objects holds, by the index the generator uses.</summary>
    static GameObject[] Objects()
    {
        var o = new GameObject[25];
        o[0] = Prefab("草地");
        o[1] = Terrain("山", 1, true);
        o[2] = Terrain("水", 2);
        o[3] = Terrain("树林", 3);
        o[4] = Prefab("大树");
        o[5] = Prefab("花");
        o[6] = Prefab("草");
        o[7] = Prefab("竹子");
        o[8] = Prefab("壁画");
        o[9] = Prefab("雕像");
        o[10] = Prefab("材料坑");
        o[11] = Prefab("毒池");
        o[12] = Prefab("蛇洞");
        o[13] = Prefab("隐藏商店");
        o[14] = Prefab("竹林入口", typeof(BoxCollider2D), typeof(ChangeMap));
        o[14].GetComponent<BoxCollider2D>().isTrigger = true;
        o[15] = Prefab("城镇入口", typeof(BoxCollider2D), typeof(ChangeCityMap));
        o[16] = Prefab("石头");
        o[17] = Terrain("土地", 17);
        o[18] = Prefab("地面", typeof(SpriteMerge));
        o[18].GetComponent<SpriteMerge>().width = 10;
        o[18].GetComponent<SpriteMerge>().height = 10;
        o[18].GetComponent<SpriteMerge>().id = 18;
        o[19] = Prefab("外壁");
        o[20] = Prefab("屏障");
        o[21] = Prefab("烤肉点");
        o[22] = Prefab("骨头");
        o[23] = Prefab("蜂巢");
        var cloud = Engine.Prefab("云朵", g => g.AddComponent<Cloud>());
        GameScene.Make("影子", cloud.transform, typeof(SpriteRenderer));
        o[24] = Prefab("云", typeof(CloudCreater));
        var creater = o[24].GetComponent<CloudCreater>();
        creater.width = creater.height = 100;
        creater.ratio = 10;
        creater.Cloud = new[] { cloud };
        return o;
    }

    // ---- Growth: experience and levels, feature cards, evolution points; abilities; blueprint research over game time ----

    /// <summary>The parts of growth: the level tables, the feature screens, the evolution and attribute panels, the
    /// ability screen, the game clock and the blueprint screen, and the tips panels they show.</summary>
    static void Growth(UIManager ui, Transform canvas)
    {
        var player = GameObject.Find("Player").GetComponent<Player>();
        Levels(player);
        ui.handle = Make("Handle", canvas);
        UITips(ui, canvas);
        FeatureSelect(ui, canvas);
        FeaturesCard(canvas);
        FeaturePanel(canvas, player);
        EvolutionPoint(canvas);
        AttributePanel(canvas);
        SkillScreen(canvas);
        Clock(canvas);
        Blueprint(canvas);
    }

    /// <summary>The player's level tables as the Inspector holds them: the total at each level 0 to 3, the evolution
    /// points each level gives, and the eight feature slots.</summary>
    static void Levels(Player player)
    {
        player.levelHP = new[] { 100, 130, 170, 230 };
        player.levelAP = new[] { 50, 60, 75, 100 };
        player.levelWS = new[] { 0, 2, 5, 10 };
        player.levelDP = new[] { 0, 2, 5, 10 };
        player.levelIQ = new[] { 0, 2, 5, 10 };
        player.levelMPV = new[] { 0, 2, 5, 10 };
        player.evolutions = new[] { 0, 1, 2, 3 };
        player.features.fixedKnapsack = true;
        player.features.items.AddRange(new Item[8]);
    }

    /// <summary>The tips panel that UIManager.Tips fills.</summary>
    static void UITips(UIManager ui, Transform canvas)
    {
        var tips = Make("UI提示", canvas);
        Add<Text>("提示", Make("BG", tips.transform).transform);
        tips.SetActive(false);
        ui.tipsGO = tips;
    }

    static Item Feature(int id, string name, string information)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        item.name = item.itemName = name;
        item.id = id;
        item.information = information;
        item.image = Blank();
        item.justOne = true;
        return item;
    }

    /// <summary>The feature cards a level draws from, and the screen that shows three of them.</summary>
    static UIFeatureSelect FeatureSelect(UIManager ui, Transform canvas)
    {
        var select = Add<UIFeatureSelect>("特性选择", canvas);
        var bg = Make("BG", select.transform);
        Add<Button>("确定", bg.transform);
        Add<Text>("Text", bg.transform);
        var cards = Make("选择", select.transform);
        for (int i = 0; i < 3; i++)
        {
            var card = Make("特性牌" + i, cards.transform, typeof(Image), typeof(ItemReceive), typeof(Button));
            Add<Image>("选中", card.transform);
            Add<Text>("名称", card.transform);
        }
        select.features = new[]
        {
            Feature(130, "复活术", "可复活次数+1"),
            Feature(131, "幸运草", "幸运+100"),
            Feature(132, "移民手册", "负重+250"),
            Feature(133, "自动门卡", "暴击率+25%"),
            Feature(134, "治愈水", "闪避率+20%，最多70%"),
            Feature(135, "吸血", "击杀生命恢复+5"),
            Feature(136, "胶囊眼部", "进化加成+25%"),
        };
        select.handle = ui.handle;
        select.gameObject.SetActive(false);
        ui.featureSelect = select.gameObject;
        return select;
    }

    /// <summary>The owned feature cards: eight cards and the explanation of the chosen one.</summary>
    static UIFeaturesCard FeaturesCard(Transform canvas)
    {
        var card = Add<UIFeaturesCard>("特性牌", canvas);
        card.dSprite = Blank();
        card.aSprite = Blank();
        Add<Text>("说明", card.transform);
        var cards = Make("特性牌", card.transform);
        for (int i = 0; i < 8; i++)
        {
            var c = Make("牌" + i, cards.transform, typeof(Image), typeof(Button));
            Add<Image>("图标", c.transform);
            Add<Text>("名称", c.transform);
        }
        card.gameObject.SetActive(false);
        return card;
    }

    /// <summary>The feature panel: one FeatureItem per slot of the player's features, and the text they explain into.</summary>
    static FeaturePanel FeaturePanel(Transform canvas, Player player)
    {
        var panel = Make("特性面板", canvas);
        var info = Add<Text>("说明", panel.transform);
        var items = Add<FeaturePanel>("特性", panel.transform);
        items.featureKnapsack = player.features;
        for (int i = 0; i < 8; i++)
        {
            var item = Make("特性" + i, items.transform, typeof(Image), typeof(Button), typeof(FeatureItem)).GetComponent<FeatureItem>();
            Add<Text>("名称", item.transform);
            item.defaultSprite = Blank();
            item.info = info.gameObject;
        }
        panel.SetActive(false);
        return items;
    }

    /// <summary>The evolution points panel: the points left and, per attribute, its text with add, reduce and level.</summary>
    static UIEvolutionPoint EvolutionPoint(Transform canvas)
    {
        var evolution = Add<UIEvolutionPoint>("进化", canvas);
        Add<Text>("进化点数", evolution.transform);
        var rows = Make("属性", Make("Panel", evolution.transform).transform);
        foreach (string name in new[] { "生命值", "异能值", "腕力", "硬度", "智力", "精神力", "负重" })
        {
            var buttons = Make("按钮", Add<Text>(name, rows.transform).transform);
            Add<Button>("加", buttons.transform);
            Add<Button>("减", buttons.transform);
            Add<Text>("等级", buttons.transform);
        }
        evolution.gameObject.SetActive(false);
        return evolution;
    }

    /// <summary>The attribute panel: title, level, strength and the player's numbers.</summary>
    static UIAttributePanel AttributePanel(Transform canvas)
    {
        var panel = Add<UIAttributePanel>("属性面板", canvas);
        foreach (string name in new[] { "进化称号", "等级", "综合强度" }) Add<Text>(name, panel.transform);
        var rows = Make("属性", Make("Panel", panel.transform).transform);
        foreach (string name in new[] { "生命值", "异能值", "精神力", "腕力", "硬度", "智力", "暴击率", "闪避率", "移动速度", "复活次数", "生命偷取", "负重上限", "进化加成", "幸运" })
            Add<Text>(name, rows.transform);
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>The golden boy, the one ability with a body: aimed with its cursor, it turns the player gold and
    /// invincible for three seconds. Its level icons, cooldowns, AP and the skill experience each level needs.</summary>
    public static Item GoldenBoy()
    {
        var prefab = Engine.Prefab("小金人", g =>
        {
            var boy = g.AddComponent<SkillGoldenBoy>();
            boy.audio = new[] { new AudioClip() };
            boy.goldRen = new Material();
        });
        var cursor = Make("方向光标", prefab.transform, typeof(SpriteRenderer));
        Make("轴点", cursor.transform);
        var item = ScriptableObject.CreateInstance<Item>();
        item.name = item.itemName = "小金人";
        item.id = 30;
        item.itemTape = ItemTape.异能;
        item.justOne = true;
        item.image = Blank();
        item.levelImages = new[] { Blank(), Blank() };
        item.information = "全身变成金色，3秒内无敌";
        item.CD = new[] { 5f, 4f, 3f };
        item.apConsume = new[] { 10, 10, 10 };
        item.levelUpM = new[] { 10, 20 };
        item.directUse = false;
        item.gameObject = prefab;
        return item;
    }

    /// <summary>The ability screen: the three equipped abilities with their information, the five crystal slots and
    /// the chosen frame.</summary>
    static UISkill SkillScreen(Transform canvas)
    {
        var screen = Add<UISkill>("异能", canvas);
        screen.useSkill = canvas.Find("技能栏").gameObject;
        var bg = Make("BG", screen.transform);
        foreach (var (row, count) in new[] { ("异能选择", 3), ("材料选择", 5) })
        {
            var slots = Make(row, bg.transform);
            for (int i = 0; i < count; i++)
            {
                var slot = Make(row + i, slots.transform, typeof(Image), typeof(Button), typeof(ItemReceive));
                Add<Text>("name", slot.transform).text = "空";
                Add<Image>("icon", slot.transform);
            }
        }
        var info = Make("异能信息", bg.transform);
        var frames = Make("异能框选择", bg.transform, typeof(UIIndex));
        for (int i = 0; i < 3; i++)
        {
            var block = Make("信息" + i, info.transform);
            foreach (string name in new[] { "itemName", "伤害", "消耗", "冷却" }) Add<Text>(name, block.transform);
            var level = Make("阶级", block.transform, typeof(RectTransform), typeof(Slider));
            Add<Text>("阶数", level.transform);
            Add<Text>("升阶值", level.transform);
            Add<Image>("框" + i, frames.transform);
        }
        screen.gameObject.SetActive(false);
        return screen;
    }

    /// <summary>The game clock and the HUD text that shows it.</summary>
    static GameTime Clock(Transform canvas)
    {
        Add<Text>("时间", canvas);
        return Add<GameTime>("GameTime");
    }

    /// <summary>The blueprint screen: three technology slots, five material slots, the hours, the progress bar and the
    /// start button, and the panel that hands over what it made.</summary>
    static UIBuleprintMake Blueprint(Transform canvas)
    {
        var make = Add<UIBuleprintMake>("蓝图研发", canvas);
        make.technologyG = Slots<UIBuleprintTechnology>("技术", 3, make.transform).transform;
        make.materialG = Slots<UIBuleprintMaterial>("材料", 5, make.transform).transform;
        Add<Text>("研发需时", make.transform);
        Add<Text>("智力", make.transform).text = "智力";
        var bar = Make("进度条", make.transform, typeof(RectTransform), typeof(Slider));
        Add<Text>("Text", bar.transform);
        bar.SetActive(false);
        Add<Text>("Text", Make("开始设计按钮", make.transform, typeof(Image), typeof(Button)).transform).text = "开始设计";
        make.gameObject.SetActive(false);

        var got = Make("UI提示获得物品", canvas);
        var bg = Make("BG", got.transform, typeof(ItemReceive), typeof(UIGetItem));
        Add<Text>("提示", bg.transform);
        Add<Image>("图标", bg.transform);
        got.SetActive(false);
        return make;
    }

    /// <summary>A panel of item slots two levels under the blueprint screen, each a button with its icon.</summary>
    static T Slots<T>(string name, int count, Transform make) where T : UIBuleprintTechnology
    {
        var slots = Add<T>(name, Make(name + "栏", make).transform);
        slots.technologies = new Item[count];
        for (int i = 0; i < count; i++)
            Add<Image>("图标", Make(name + i, slots.transform, typeof(Image), typeof(Button), typeof(ItemReceive)).transform);
        return slots;
    }
}
