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

    /// <summary>The player (src/Resources/Perfabs/Player) with the parts its scripts look up: the GameManager that hands
    /// it out, the experience bar on the canvas, and the joystick and weapon HUD on its Handle (the on-screen controls,
    /// which a revive turns back on).</summary>
    public static GameObject Player(Transform canvas)
    {
        Transform handle = Make("Handle", canvas, typeof(RectTransform)).transform;
        var rocker = Make("虚拟摇杆BG", handle, typeof(RectTransform), typeof(Image));
        ((RectTransform)rocker.transform).sizeDelta = new Vector2(200, 200);
        Make("摇杆", rocker.transform, typeof(RectTransform), typeof(Image), typeof(UIVirtualRocker));
        var exp = Make("ExpStrip", canvas, typeof(RectTransform), typeof(Slider), typeof(ExpStrip)).GetComponent<ExpStrip>();
        exp.bg = Add<Image>("bg", exp.transform);
        exp.fill = Add<Image>("fill", exp.transform);
        exp.bfbt = Add<Text>("bfbt", exp.transform);
        Make("GameManager", null, typeof(GameManager));
        // The player is a Resources prefab, so a loaded save builds it again whole.
        var p = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Perfabs/Player"));
        p.name = "Player";
        // Off the map until the loading screen places it, so it touches no entrance while the world is built.
        p.transform.position = new Vector3(0, 10000);
        PlayerWeapon(handle);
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

    /// <summary>The settings screen: size and enemy count, and the easy-mode button; beside it the icon of the easy or hell mode.</summary>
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
        var mode = Make("模式", canvas, typeof(RectTransform), typeof(Image), typeof(ModeImage)).GetComponent<ModeImage>();
        mode.pigImage = Blank();
        mode.infernalImage = Blank();
        return settings;
    }

    /// <summary>The skill bar on the Handle: three buttons, each a handle with a cooldown overlay, and the fixed skill bag behind it.</summary>
    public static UIUseSkill SkillBar(Transform canvas)
    {
        var bar = Add<UIUseSkill>("技能栏", canvas.Find("Handle"));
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
        var world = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("RandomMap/随机世界"), save.transform).GetComponent<RandomWorld>();
        world.name = "随机世界";
        Add<MapManagerr>("MapManager").nowMap = world.gameObject;
        world.objects = Objects();
        Settings(canvas, world);
        Hud(ui, canvas, audio);
        MovingThroughTheWorld(world.objects);
        Saving(canvas);
        Fight(world, canvas);
        Items(canvas, ui);
        Growth(ui, canvas);
        Bars(canvas);
    }

    /// <summary>The prefabs RandomWorld.objects holds, by the index the generator uses.</summary>
    static GameObject[] Objects()
    {
        var o = new GameObject[25];
        o[0] = Prefab("草地");
        o[1] = Saved("山");
        o[2] = Saved("水");
        o[3] = Saved("树林");
        o[4] = Saved("大树");
        o[5] = Prefab("花");
        o[6] = Prefab("草");
        o[7] = Prefab("竹子");
        o[8] = Saved("壁画");
        o[9] = Saved("雕像");
        o[10] = Saved("材料坑");
        o[11] = Saved("毒池");
        o[12] = Saved("蛇洞");
        o[13] = Saved("隐藏商店");
        o[14] = Saved("竹林入口");
        o[15] = Saved("城镇入口");
        o[16] = Prefab("石头");
        o[17] = Saved("土地");
        o[18] = Saved("地面");
        o[19] = Prefab("外壁");
        o[20] = Prefab("屏障");
        o[21] = Saved("烤肉点");
        o[22] = Saved("骨头");
        o[23] = Saved("蜂巢");
        o[24] = Saved("云");
        return o;
    }

    // ---- Fight: enemies spawn and hunt the player, the player attacks with its weapon, enemies die and the kill count rises ----

    /// <summary>The weapon HUD that each weapon refreshes when it starts (the player's stone sword and charge bar are
    /// in its prefab).</summary>
    static void PlayerWeapon(Transform handle)
    {
        var hud = Make("WeaponManager", handle, typeof(RectTransform), typeof(Image), typeof(WeaponManager)).GetComponent<WeaponManager>();
        hud.bullet = Make("子弹", hud.transform, typeof(RectTransform));
        Make("Text", Make("图标", hud.bullet.transform, typeof(RectTransform), typeof(Image)).transform, typeof(RectTransform), typeof(Text));
        hud.bullet.SetActive(false);
    }

    /// <summary>The fight's parts of the world: the enemies, their drops, the bee hive and snake hole that spawn them and
    /// the world's kill-stage message and rewards are prefabs in src/Resources (Enemy, Drop, RandomMap) that a load builds
    /// again; here the kill-stage spawners under 隐藏要素 (inactive), the kill count on the canvas and the unlock on its Handle.</summary>
    static void Fight(RandomWorld world, Transform canvas)
    {
        Transform hidden = world.transform.Find("隐藏要素");
        foreach (string stage in new[] { "怪物增多", "世界愤怒生成器" })
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Enemy/" + stage), hidden).name = stage;

        Make("击杀数", canvas, typeof(RectTransform), typeof(Text), typeof(KillNum));
        Make("隐退", canvas.Find("Handle"), typeof(RectTransform), typeof(Image)).SetActive(false);
    }

    // ---- HUD, menus, settings, sound and the guide ----

    /// <summary>The screens around the play: the prompt, the on-screen keys, the menu with its settings and guide,
    /// the hidden shop's panel, the sounds and the game font.</summary>
    public static void Hud(UIManager ui, Transform canvas, AudioManager audio)
    {
        Sound(audio);
        UITips(ui, canvas);
        Handle(ui, canvas);
        UIMenu menu = Menu(canvas);
        GameSettingsPanel(menu.hm.transform, canvas);
        Guide(menu.hm.transform);
        Shop(menu.transform);
        canvas.gameObject.AddComponent<FontSet>().font = new Font { name = "像素字体" };
        canvas.gameObject.AddComponent<UIFontDirty>();
    }

    /// <summary>A button's sound, a blank clip that lasts 0.2 s.</summary>
    static AudioClip ButtonSound() => new AudioClip { name = "按键音", length = 0.2f };

    /// <summary>Music and ambient sound play on awake; sound effects and music are switched on.</summary>
    public static void Sound(AudioManager audio)
    {
        audio.bgm_ok = audio.se_ok = true;
        audio.bgmAS.clip = new AudioClip { name = "背景音乐", length = 60 };
        audio.bgsAS.clip = new AudioClip { name = "环境音", length = 60 };
        audio.seAS.playOnAwake = false;
    }

    /// <summary>The prompt that UIManager.Tips and GameManager.Tips fill and show: Canvas/UI提示, its text at BG/提示.</summary>
    public static GameObject UITips(UIManager ui, Transform canvas)
    {
        var tips = Make("UI提示", canvas, typeof(RectTransform), typeof(Image));
        var bg = Make("BG", tips.transform, typeof(RectTransform), typeof(Image));
        Add<Text>("提示", bg.transform);
        tips.SetActive(false);
        ui.tipsGO = tips;
        return tips;
    }

    /// <summary>The on-screen controls: the attack key A, whose event trigger sends pointer down and up to VirtualKey.</summary>
    public static GameObject Handle(UIManager ui, Transform canvas)
    {
        var handle = canvas.Find("Handle").gameObject;
        Make("A", handle.transform, typeof(RectTransform), typeof(Image), typeof(VirtualKey), typeof(ButtonSE)).GetComponent<ButtonSE>().se = ButtonSound();
        ui.handle = handle;
        return handle;
    }

    /// <summary>The menu: its button's On Click is ControlFly, which plays the IsFly clip and swaps the HP panel (hd)
    /// for the function panel (hm).</summary>
    public static UIMenu Menu(Transform canvas)
    {
        var menu = Make("Menu", canvas, typeof(RectTransform), typeof(Animator), typeof(UIMenu)).GetComponent<UIMenu>();
        menu.anima = menu.GetComponent<Animator>();
        menu.anima.clips = new[] { Clip("飞出", "IsFly", 0.3f, false), Clip("飞回", null, 0.3f, false) };
        Make("菜单按钮", menu.transform, typeof(RectTransform), typeof(Image), typeof(Button), typeof(ButtonSE)).GetComponent<ButtonSE>().se = ButtonSound();
        menu.hd = Make("血条", menu.transform, typeof(RectTransform), typeof(Image));
        menu.hm = Make("功能", menu.transform, typeof(RectTransform), typeof(Image));
        menu.hm.SetActive(false);
        return menu;
    }

    /// <summary>The settings: one labelled switch a row, in GameSettings' order (music, sound effects, FPS, map,
    /// joystick follow); each switch's On Click is ChangeSprite.Press, then RefreshAllSwitch with its row.</summary>
    public static GameSettings GameSettingsPanel(Transform parent, Transform canvas)
    {
        var settings = Add<GameSettings>("设置", parent);
        string[] rows = { "音乐", "音效", "帧数", "地图", "摇杆跟随" };
        bool[] on = { true, true, false, true, false };
        for (int i = 0; i < rows.Length; i++)
        {
            var label = Add<Text>(rows[i], settings.transform);
            label.text = rows[i];
            var sw = Make("按钮", label.transform, typeof(Image), typeof(ChangeSprite)).GetComponent<ChangeSprite>();
            sw.changeSprite = Blank();
            sw.defaultSprite = Blank();
            sw.ok = on[i];
        }
        settings.bgm = settings.se = settings.map = true;
        var fps = Add<Text>("FPS", canvas);
        fps.text = "FPS";
        fps.gameObject.SetActive(false);
        settings.fpsT = fps.transform;
        settings.mapT = Make("小地图", canvas, typeof(RectTransform), typeof(Image)).transform;
        settings.rockerXT = Make("跟随摇杆", canvas, typeof(RectTransform), typeof(Image)).transform;
        settings.rockerXT.gameObject.SetActive(false);
        settings.rockerT = canvas.Find("Handle/虚拟摇杆BG");
        settings.rockerP = settings.rockerT.position;
        return settings;
    }

    /// <summary>The guide: seven pages under tj, the first one showing; its arrows' On Click is RefreshIndex(-1 or 1).</summary>
    public static ZZTJ Guide(Transform parent)
    {
        var guide = Add<ZZTJ>("图鉴", parent);
        guide.tj = Make("tj", guide.transform).transform;
        for (int i = 0; i < 7; i++)
        {
            var page = Add<Text>("第" + (i + 1) + "页", guide.tj);
            page.text = "图鉴 第" + (i + 1) + "页";
            page.gameObject.SetActive(i == 0);
        }
        return guide;
    }

    /// <summary>The hidden shop's panel: A beside the shop (src/Resources/RandomMap/隐藏商店, its trigger covers its cross of
    /// cells) opens Menu/商店.</summary>
    public static void Shop(Transform menu)
    {
        var panel = Add<Text>("商店", menu);
        panel.text = "隐藏商店";
        panel.gameObject.SetActive(false);
    }

    // ---- Moving through the world: joystick, camera, terrain effects and the room-and-corridor dungeon ----

    /// <summary>What moving through the world needs besides the walk and the player's prefab (its body parts sorted by
    /// the head, the breathing head, the map blood bar over it): the joystick where the thumb rests, the camera's culling
    /// trigger, and the water, forest, big tree and ground prefabs of the overworld with their triggers and scripts.</summary>
    static void MovingThroughTheWorld(GameObject[] objects)
    {
        Engine.Find("Canvas/Handle/虚拟摇杆BG").transform.position = new Vector3(250, 250);

        GameObject camera = Engine.Find("Main Camera");
        camera.AddComponent<Rigidbody2D>();
        TriggerBox(camera, 18, 10);
        camera.AddComponent<CameraCulling>();

        // The water, forest, big tree and ground prefabs (src/Resources/RandomMap) carry their triggers and scripts;
        // ground tiles are static and hidden until the camera's trigger covers them.
    }

    static void TriggerBox(GameObject g, float width, float height)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
    }

    /// <summary>The dungeon scene: one RandomDungeon that lays out its rooms and corridors and draws them on Start,
    /// with blank floor and wall tiles.</summary>
    public static void Dungeon()
    {
        var dungeon = Add<RandomDungeon>("地牢");
        dungeon.mapItems = new[] { Prefab("地板"), Prefab("墙壁") };
        dungeon.width = dungeon.height = 60;
        dungeon.minRoomNum = 4;
        dungeon.maxRoomNum = 8;
        dungeon.minRoomSize = 7;
        dungeon.maxRoomSize = 13;
    }

    // ---- Save and load the game: AutoSave writes byBin.txt and reads the world back ----
    /// <summary>The save object: AutoSave keeps the player beside the 存档物体 tree; the load button on the canvas.</summary>
    public static AutoSave Saving(Transform canvas)
    {
        var save = Add<AutoSave>("AutoSave");
        save.saveSE = new AudioClip();
        save.saveEspecially = new[] { Engine.Find("Player").transform };
        Make("读档关闭", canvas, typeof(RectTransform), typeof(Image), typeof(Button));
        return save;
    }

    /// <summary>A world prefab that a loaded save builds again: from src/Resources/RandomMap, where its PrefabInfo points.</summary>
    static GameObject Saved(string name) => Resources.Load<GameObject>("RandomMap/" + name);

    // ---- Damage, death, revive or give up, and the end-of-run screen ----

    /// <summary>The bars that stay at death (NewHPPanel: HP, AP, shield), the give-up button on the Handle, and the HUD parts a revive
    /// reopens, blank where nothing else places them.</summary>
    static void Bars(Transform canvas)
    {
        var panel = Make("NewHPPanel", canvas, typeof(RectTransform));
        var hp = Make("HP", panel.transform, typeof(RectTransform), typeof(Slider), typeof(HP)).GetComponent<HP>();
        hp.fill = Make("Fill", hp.transform, typeof(RectTransform), typeof(Image));
        hp.text = Make("Text", hp.transform, typeof(RectTransform), typeof(Text));
        var ap = Make("AP", panel.transform, typeof(RectTransform), typeof(Slider), typeof(PlayerAPUI)).GetComponent<PlayerAPUI>();
        ap.text = Make("Text", ap.transform, typeof(RectTransform), typeof(Text));
        var sp = Make("SP", panel.transform, typeof(RectTransform));
        Make("底", sp.transform, typeof(RectTransform), typeof(Image));
        var segments = Make("护盾", sp.transform, typeof(RectTransform));
        for (int i = 0; i < 3; i++) Make("格" + i, segments.transform, typeof(RectTransform), typeof(Image));
        sp.AddComponent<PlayerSPUI>().text = Make("Text", sp.transform, typeof(RectTransform), typeof(Text));
        Make("撤退", canvas.Find("Handle"), typeof(RectTransform), typeof(Image), typeof(Button), typeof(Retreat));
        foreach (string part in new[] { "SyetemAudio", "击杀数", "时间", "Menu" })
            if (canvas.Find(part) == null) Make(part, canvas, typeof(RectTransform));
    }

    /// <summary>The end-of-run scene: the camera that plays its music, and the settlement with its background, kill
    /// text, rank, an unlockable and the Start button, hidden until GameSettlement shows them.</summary>
    public static void GameOver()
    {
        var camera = Make("Main Camera", null, typeof(Camera), typeof(AudioSource));
        camera.tag = "MainCamera";
        var settlement = Make("Canvas", null, typeof(RectTransform), typeof(GameSettlement)).GetComponent<GameSettlement>();
        settlement.tgBGM = new AudioClip();
        settlement.deBGM = new AudioClip();
        var background = Make("背景", settlement.transform, typeof(RectTransform), typeof(Image));
        Make("Text", background.transform, typeof(RectTransform), typeof(Text));
        settlement.tg = Make("评价", background.transform, typeof(RectTransform), typeof(Text));
        var unlock = Make("解锁", background.transform, typeof(RectTransform), typeof(Text), typeof(UnlockingCondition));
        unlock.GetComponent<Text>().text = "解锁：新角色";
        unlock.GetComponent<UnlockingCondition>().killNum = 100;
        Make("Start", background.transform, typeof(RectTransform), typeof(Image), typeof(Button)).SetActive(false);
        background.SetActive(false);
    }

    // ---- Items: find and pick up, the knapsack, equipment and weapons, the item picker, the capsule box ----

    /// <summary>The Item assets of the scene, by id (src/Resources/Knapsack/物品, their bodies in Perfabs/物品).</summary>
    public static Item Food, ExpCrystal, GuideBook, Wood, Helmet, Hair, Face, Armour, Back, Effect, IronSword, SwordInStone;

    /// <summary>An Item asset from src/Resources/Knapsack/物品.</summary>
    static Item Item(string name) => Resources.Load<Item>("Knapsack/物品/" + name);

    /// <summary>An Item asset with plain values and a blank image; `body` is what using or wearing it makes.</summary>
    public static Item NewItem(int id, string name, ItemTape tape, float weight, int maxHold = 1, GameObject body = null)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        item.name = item.itemName = item.information = name;
        item.id = id;
        item.itemTape = tape;
        item.weight = weight;
        item.maxHold = maxHold;
        item.quality = ItemQuality.普通;
        item.image = Blank();
        item.gameObject = body;
        return item;
    }

    /// <summary>Makes g an item lying in the world: A in its trigger puts `num` of the item in the bag.</summary>
    static GameObject Lying(GameObject g, Item item, int num = 1)
    {
        g.AddComponent<SpriteRenderer>().sprite = Blank();
        g.AddComponent<CircleCollider2D>().isTrigger = true;
        g.AddComponent<ItemOnWorld>().thisitem = item;
        g.GetComponent<ItemOnWorld>().ItemNum = num;
        return g;
    }

    /// <summary>The items (the hidden spots that hold them are in src/Resources/RandomMap), the player's slots, the bag and its panels,
    /// the weapon bar, the item picker and the capsule boxes.</summary>
    static void Items(Transform canvas, UIManager ui)
    {
        Food = Item("烤肉");
        ExpCrystal = Item("进化结晶");
        GuideBook = Item("新手秘典");
        Wood = Item("木材");
        Helmet = Item("头盔");
        Hair = Item("发带");
        Face = Item("眼镜");
        Armour = Item("皮甲");
        Back = Item("披风");
        Effect = Item("光环");
        IronSword = Item("铁剑");
        SwordInStone = Item("石中剑");
        Engine.Prefab("(世界)石中剑", g => Lying(g, SwordInStone));

        var weapons = canvas.Find("Handle/WeaponManager").GetComponent<WeaponManager>();
        ui.itemSelect = ItemPicker(canvas).gameObject;
        Knapsack(canvas, weapons);
        Capsules();
    }
    /// <summary>An item picker, inactive until opened: the prompt and the list of item buttons.</summary>
    static UISelectItem ItemPicker(Transform parent)
    {
        var picker = Make("物品选择", parent, typeof(RectTransform), typeof(UISelectItem)).GetComponent<UISelectItem>();
        var bg = Make("BG", picker.transform, typeof(RectTransform)).transform;
        Make("提示", bg, typeof(RectTransform), typeof(Text));
        Make("物品列表", Make("物品Panel", bg, typeof(RectTransform)).transform, typeof(RectTransform));
        // A button's On Click entry is its ItemReceive.Select.
        picker.itemButton = Engine.Prefab("物品按钮", g =>
        {
            foreach (Type t in new[] { typeof(RectTransform), typeof(Image), typeof(Button), typeof(ItemReceive) }) g.AddComponent(t);
            Make("名称", g.transform, typeof(RectTransform), typeof(Text));
            Make("图标", g.transform, typeof(RectTransform), typeof(Image));
            Make("说明", g.transform, typeof(RectTransform), typeof(Text));
            Make("数量", g.transform, typeof(RectTransform), typeof(Text));
        });
        picker.gameObject.SetActive(false);
        return picker;
    }

    /// <summary>Six blank frames, one for each quality, behind the cells.</summary>
    static void Frames(GameObject g)
    {
        var frames = g.AddComponent<ItemLevelSprite>();
        frames.level = new Sprite[6];
        for (int i = 0; i < 6; i++) frames.level[i] = Blank();
        frames.defaultsprite = Blank();
    }

    /// <summary>A panel that shows the selected item: its image, name, quality, stat rows and backing.</summary>
    static T InfoPanel<T>(string name, Transform parent) where T : KnapsackEquipPanel
    {
        var panel = Make(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
        var rows = Make("属性", panel.transform, typeof(RectTransform));
        foreach (string row in new[] { "护甲", "恢复生命值", "增加进化度", "伤害", "真实伤害", "硬度", "速度", "幸运", "异能升阶值", "智力要求", "恢复生命比率", "总重量", "智力加成" })
            Make(row, rows.transform, typeof(RectTransform), typeof(Text));
        panel.equipInfo = new[] { Make("图片", panel.transform, typeof(RectTransform), typeof(Image)), Make("名称", panel.transform, typeof(RectTransform), typeof(Text)),
            Make("品质", panel.transform, typeof(RectTransform), typeof(Text)), rows, Make("底板", panel.transform, typeof(RectTransform)) };
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>The bag, inactive until KnapsackOpen shows it: tabs, cells, the panels of the selected item, the count
    /// panel, the worn pieces and the weapon slots. Beside it, the attribute panel.</summary>
    static void Knapsack(Transform canvas, WeaponManager weaponBar)
    {
        var knapsack = Make("Knapsack", canvas, typeof(RectTransform));
        var bg = Make("BG", knapsack.transform, typeof(RectTransform)).transform;
        Make("使用物品黑幕", bg, typeof(RectTransform), typeof(Image)).SetActive(false);
        var bag = Make("背包", bg, typeof(RectTransform), typeof(KnapsackItem)).GetComponent<KnapsackItem>();
        Frames(bag.gameObject);
        bag.level = Add<Text>("等级", bg);
        bag.levelName = Add<Text>("称号", bg);
        bag.weightBearing = Add<Text>("负重", bg);
        bag.cell = Engine.Prefab("格子", g =>
        {
            g.AddComponent<RectTransform>();
            g.AddComponent<Image>();
            var item = Make("物品", g.transform, typeof(RectTransform), typeof(Image), typeof(OnKnapsackItem));
            Make("数量", item.transform, typeof(RectTransform), typeof(Text));
            Make("耐久", item.transform, typeof(RectTransform), typeof(Slider));
            item.SetActive(false);
        });
        var tabs = Make("分页", bg, typeof(RectTransform), typeof(KnapsackTag)).GetComponent<KnapsackTag>();
        tabs.knapsack = bag;
        bag.knapsackTag = tabs;
        foreach (string tab in Enum.GetNames(typeof(KnapsackItemTag)))
            Make("文字", Make(tab, tabs.transform, typeof(RectTransform), typeof(Image)).transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = tab;

        var worn = Make("装备栏", bg, typeof(RectTransform), typeof(KnapsackEquipment)).GetComponent<KnapsackEquipment>();
        Frames(worn.gameObject);
        worn.knapsackPanel = bag.gameObject;
        worn.equipUI = new GameObject[6];
        string[] slots = { "头盔", "发饰", "表情", "护甲", "背饰", "特效" };
        for (int i = 0; i < 6; i++)
        {
            worn.equipUI[i] = Make(slots[i], worn.transform, typeof(RectTransform), typeof(Image));
            var equip = Make("equip", worn.equipUI[i].transform, typeof(RectTransform), typeof(Image));
            Make("耐久", equip.transform, typeof(RectTransform), typeof(Slider)).SetActive(false);
            equip.SetActive(false);
            Add<Text>("Name", worn.equipUI[i].transform).text = slots[i];
        }
        var weaponSlots = Make("武器栏", bg, typeof(RectTransform), typeof(KnapsackWeaponPanel)).GetComponent<KnapsackWeaponPanel>();
        Frames(weaponSlots.gameObject);
        weaponSlots.knapsackPanel = bag.gameObject;
        weaponSlots.weaponManager = weaponBar;
        // The slot buttons that EquipWeapon(i) answers when a weapon is equipped.
        var select = Make("选择武器", bg, typeof(RectTransform));
        for (int i = 0; i < 3; i++)
        {
            var slot = Make("武器" + i, weaponSlots.transform, typeof(RectTransform), typeof(Image));
            Make("weapon", slot.transform, typeof(RectTransform), typeof(Image)).SetActive(false);
            Make("武器" + i, select.transform, typeof(RectTransform), typeof(Image), typeof(Button));
        }
        select.SetActive(false);

        var equipPanel = InfoPanel<KnapsackEquipPanel>("装备面板", bg);
        var itemPanel = InfoPanel<KnapsackUseItemPanel>("物品面板", bg);
        foreach (KnapsackEquipPanel panel in new[] { equipPanel, itemPanel })
        {
            panel.knapsackPanel = bag.gameObject;
            panel.knapsackWeaponPanel = weaponSlots.gameObject;
            panel.knapsackEquipPanel = worn.gameObject;
            panel.selectWeapon = select;
            panel.weaponManager = weaponBar;
        }
        bag.equipPanel = equipPanel.gameObject;
        bag.itemPanel = itemPanel.gameObject;
        var count = Make("数量面板", bg, typeof(RectTransform), typeof(KnapsackNumPanel)).GetComponent<KnapsackNumPanel>();
        Make("Slider", count.transform, typeof(RectTransform), typeof(Slider));
        Make("数量", count.transform, typeof(RectTransform), typeof(Text));
        Make("提示", count.transform, typeof(RectTransform), typeof(Text));
        count.itemPanel = itemPanel.gameObject;
        count.gameObject.SetActive(false);
        itemPanel.numPanel = count.gameObject;
        knapsack.SetActive(false);

        var attributes = Make("属性面板", canvas, typeof(RectTransform), typeof(UIAttributePanel));
        foreach (string text in new[] { "进化称号", "等级", "综合强度" }) Add<Text>(text, attributes.transform);
        var rows = Make("属性", Make("Panel", attributes.transform).transform);
        foreach (string row in new[] { "生命值", "异能值", "精神力", "腕力", "硬度", "智力", "暴击率", "闪避率", "移动速度", "复活次数", "生命偷取", "负重上限", "进化加成", "幸运" })
            Add<Text>(row, rows.transform);
        attributes.SetActive(false);
        // The guide page that the guide item opens.
        Make("新手秘典", canvas, typeof(RectTransform)).SetActive(false);
    }

    /// <summary>The capsule box that takes an item to a later start, and the one that hands it out there.</summary>
    static void Capsules()
    {
        var bin = Make("胶囊仓", null, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(ItemReceive), typeof(EnemyAi), typeof(CapsuleBin));
        bin.GetComponent<SpriteRenderer>().sprite = Blank();
        bin.GetComponent<Rigidbody2D>().drag = 5;
        bin.GetComponent<BoxCollider2D>().isTrigger = true;
        bin.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        bin.GetComponent<EnemyAi>().randomMove = true;
        bin.GetComponent<EnemyAi>().view = 0;
        Make("点", bin.transform);
        bin.transform.position = new Vector3(-10, 16);
        // Opening stays in the open idle state; closing; sending ends with DeliveryOK; else idle.
        bin.GetComponent<Animator>().clips = new[] { Clip("传送", "传送", 1, false, Event(0.9f, "DeliveryOK")), Clip("胶囊开仓待机", "开仓动画", 0.5f, false),
            Clip("关仓", "关仓动画", 0.5f, false), Clip("胶囊待机", null, 1, true) };

        var get = Make("胶囊接收仓", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(CapsuleBinGet));
        get.GetComponent<SpriteRenderer>().sprite = Blank();
        get.GetComponent<BoxCollider2D>().isTrigger = true;
        get.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        get.transform.position = new Vector3(-6, 16);
        get.GetComponent<Animator>().clips = new[] { Clip("胶囊开仓待机", "开仓动画", 0.5f, false), Clip("胶囊待机", null, 1, true) };
    }

    // ---- Growth: experience and levels, feature cards, evolution points; abilities; blueprint research over game time ----

    /// <summary>The parts of growth (the player's level tables are in its prefab): the feature screens, the evolution panel, the ability screen, the
    /// game clock, and the blueprint screen with the panel that hands over what it made. (The technologies, the golden
    /// boy, the materials and the ability crystals lie under the world's hidden spots, src/Resources/RandomMap.)</summary>
    static void Growth(UIManager ui, Transform canvas)
    {
        var player = GameObject.Find("Player").GetComponent<Player>();
        FeatureSelect(ui, canvas);
        FeaturesCard(canvas);
        FeaturePanel(canvas, player);
        EvolutionPoint(canvas).knapsack = canvas.Find("Knapsack/BG/背包").gameObject;
        SkillScreen(canvas);
        Clock(canvas);
        Blueprint(canvas, ui.itemSelect);
        // The menu bar's open button, where a picked-up ability flies.
        if (canvas.Find("菜单栏") == null) Make("open", Make("BG", Make("菜单栏", canvas).transform).transform, typeof(RectTransform)).transform.position = new Vector3(1800, 1000);
    }

    static Item Feature(int id, string name, string information)
    {
        Item item = NewItem(id, name, ItemTape.道具, 0);
        item.information = information;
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

    /// <summary>The golden boy, the one ability with a body: aimed with its cursor, it turns the player gold and
    /// invincible for three seconds. Its level icons, cooldowns, AP and the skill experience each level needs.</summary>
    public static Item GoldenBoy() => Item("小金人");

    /// <summary>The ability screen: the three equipped abilities with their information, the five crystal slots, the
    /// chosen frame and a picker of its own (it sets the picker's bag to the skills bag).</summary>
    static UISkill SkillScreen(Transform canvas)
    {
        var screen = Add<UISkill>("异能", canvas);
        screen.useSkill = canvas.Find("Handle/技能栏").gameObject;
        screen.itemSelect = ItemPicker(screen.transform).gameObject;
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
    static UIBuleprintMake Blueprint(Transform canvas, GameObject picker)
    {
        var make = Add<UIBuleprintMake>("蓝图研发", canvas);
        make.technologyG = Slots<UIBuleprintTechnology>("技术", 3, make.transform, picker).transform;
        make.materialG = Slots<UIBuleprintMaterial>("材料", 5, make.transform, picker).transform;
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
    static T Slots<T>(string name, int count, Transform make, GameObject picker) where T : UIBuleprintTechnology
    {
        var slots = Add<T>(name, Make(name + "栏", make).transform);
        slots.selectItemUI = picker;
        slots.technologies = new Item[count];
        for (int i = 0; i < count; i++)
            Add<Image>("图标", Make(name + i, slots.transform, typeof(Image), typeof(Button), typeof(ItemReceive)).transform);
        return slots;
    }
}
