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
        PlayerWeapon(Player(canvas), canvas);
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
        Hud(ui, canvas, world, audio);
        MovingThroughTheWorld(world.objects);
        Saving(canvas);
        Fight(world, canvas);
        Bars(canvas);
        Death(GameObject.Find("Player"));
    }

    /// <summary>The prefabs RandomWorld.objects holds, by the index the generator uses.</summary>
    static GameObject[] Objects()
    {
        var o = new GameObject[25];
        o[0] = Prefab("草地");
        o[1] = Saved("山");
        o[2] = Saved("水");
        o[3] = Saved("树林");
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
        o[14] = Saved("竹林入口");
        o[15] = Prefab("城镇入口", typeof(BoxCollider2D), typeof(ChangeCityMap));
        o[16] = Prefab("石头");
        o[17] = Saved("土地");
        o[18] = Saved("地面");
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

    // ---- Fight: enemies spawn and hunt the player, the player attacks with its weapon, enemies die and the kill count rises ----

    /// <summary>The stone sword as a prefab: the player's melee weapon, with the children Weapon looks up.</summary>
    public static GameObject StoneSword() => Engine.Prefab("石剑", StoneSwordParts);

    /// <summary>The stone sword's parts: a 90 degree swing whose blade points along the art's facing (local -x),
    /// a charged swing that turns enemies to stone, and a sword wave.</summary>
    static void StoneSwordParts(GameObject g)
    {
        g.AddComponent<SpriteRenderer>().sprite = Blank();
        g.AddComponent<Animator>().clips = new[]
        {
            Clip("攻击", "IsAttack", 0.3f, false), Clip("蓄力完成", "蓄力完成", 0.3f, true), Clip("蓄力中", "蓄力中", 0.3f, true),
        };
        var sword = g.AddComponent<WeaponStoneSword>();
        sword.item = ScriptableObject.CreateInstance<Item>();
        sword.item.id = 100;
        sword.item.itemName = "石剑";
        sword.item.itemTape = ItemTape.武器;
        sword.item.image = Blank();
        sword.item.hold = 0;
        sword.item.maxHold = 1;
        sword.Aggressivity = 10;
        sword.CP = 5;
        sword.attackCD = 0.3f;
        sword.attackTape = Weapon.AttackTape.九十度砍击;
        sword.storingForceTime = 1;
        sword.swordSpirit = SwordWave();
        sword.attackAudio = new AudioClip { name = "挥剑", length = 0.3f };
        Make("Center", g.transform);
        Make("Direction", g.transform).transform.localPosition = new Vector3(-1, 0);
        var collision = Make("Collision", g.transform, typeof(PolygonCollider2D), typeof(CombatCollision), typeof(TurnStone));
        collision.GetComponent<CombatCollision>().audio = new AudioClip { name = "击中", length = 0.3f };
        var blade = collision.GetComponent<PolygonCollider2D>();
        blade.points = new[] { new Vector2(-1.3f, -0.2f), new Vector2(0, -0.2f), new Vector2(0, 0.2f), new Vector2(-1.3f, 0.2f) };
        blade.enabled = false;
        var view = Make("View", g.transform, typeof(CircleCollider2D), typeof(WeaponGetEnemy)).GetComponent<CircleCollider2D>();
        view.isTrigger = true;
        view.radius = 3;
        Make("剑气位置", g.transform).transform.localPosition = new Vector3(-1, 0);
        Make("异能位置", g.transform).transform.localPosition = new Vector3(-1, 0);
        Make("中心点", g.transform);
    }

    /// <summary>The sword wave: a bullet that flies along its facing and hurts the first enemy it meets.</summary>
    static GameObject SwordWave()
    {
        GameObject g = Prefab("剑气", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Bullet));
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        var bullet = g.GetComponent<Bullet>();
        bullet.speed = 6;
        bullet.reverse = true;
        bullet.Aggressivity = 5;
        bullet.destroyTime = 0.5f;
        Make("中心点", g.transform);
        return g;
    }

    /// <summary>The player's one weapon under Player/Weapon, its charge bar, and the weapon HUD that each weapon
    /// refreshes when it starts.</summary>
    static void PlayerWeapon(GameObject player, Transform canvas)
    {
        var sword = Make("石剑", player.transform.Find("Weapon"));
        StoneSwordParts(sword);
        var charge = Make("蓄力条", player.transform);
        charge.transform.localPosition = new Vector3(0, 1);
        Make("Slider", charge.transform, typeof(RectTransform), typeof(Slider)).SetActive(false);
        var hud = Make("WeaponManager", canvas, typeof(RectTransform), typeof(Image), typeof(WeaponManager)).GetComponent<WeaponManager>();
        hud.bullet = Make("子弹", hud.transform, typeof(RectTransform));
        Make("Text", Make("图标", hud.bullet.transform, typeof(RectTransform), typeof(Image)).transform, typeof(RectTransform), typeof(Text));
        hud.bullet.SetActive(false);
    }

    /// <summary>An item lying in the world, as an enemy drops it.</summary>
    static GameObject Drop(string name, int id, ItemTape tape = ItemTape.材料)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        item.id = id;
        item.itemName = name;
        item.itemTape = tape;
        item.image = Blank();
        item.hold = 0;
        item.weight = 1;
        GameObject g = Prefab(name, typeof(CircleCollider2D), typeof(ItemOnWorld));
        g.GetComponent<CircleCollider2D>().isTrigger = true;
        g.GetComponent<ItemOnWorld>().thisitem = item;
        item.gameObject = g;
        return g;
    }

    /// <summary>An enemy's melee attack: a range marker fades in, the strike plays and ends itself, then whoever stands in
    /// the range is hurt.</summary>
    static GameObject Strike(int hurt)
    {
        GameObject range = Prefab("攻击范围", typeof(BoxCollider2D), typeof(SkillRange));
        range.GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject effect = Prefab("攻击特效", typeof(Animator), typeof(AnimaEvent));
        effect.GetComponent<Animator>().clips = new[] { Clip("攻击", null, 0.2f, false, Event(0.2f, "AnimaDestroy")) };
        GameObject g = Prefab("攻击", typeof(Skill));
        var skill = g.GetComponent<Skill>();
        skill.Range = range;
        skill.RangeTime = 0.3f;
        skill.Anima = effect;
        skill.Hurt = hurt;
        return g;
    }

    /// <summary>An enemy's shot: flies against its facing toward the player and hurts the player only.</summary>
    static GameObject Shot(string name, int hurt)
    {
        GameObject g = Prefab(name, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Bullet));
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        g.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        var bullet = g.GetComponent<Bullet>();
        bullet.speed = 4;
        bullet.reverse = true;
        bullet.usePlayer = true;
        bullet.useEnemy = false;
        bullet.Aggressivity = hurt;
        bullet.destroyTime = 3;
        Make("中心点", g.transform);
        return g;
    }

    /// <summary>An enemy: art facing left, a trigger body, its attack spot as child 0, the mark and map blood bar its
    /// scripts look up, a call for help to its own kind, and the clips whose events run its attack and death.</summary>
    static GameObject Enemy<T>(string name, int hp, int ws, float speed, GameObject attack, GameObject[] drops, int[] dropProb,
        params string[] bools) where T : EnemyAi => Engine.Prefab(name, g =>
    {
        g.tag = "AttackAble";
        g.AddComponent<SpriteRenderer>().sprite = Blank();
        g.AddComponent<Rigidbody2D>().drag = 10;
        g.AddComponent<BoxCollider2D>().isTrigger = true;
        g.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        var attribute = g.AddComponent<Attribute>();
        attribute.Tape = Attribute.ObjectTape.敌人;
        attribute.MHP = attribute.HP = hp;
        attribute.WS = ws;
        var animator = g.AddComponent<Animator>();
        var parameters = new System.Collections.Generic.List<string> { "IsRun", "IsAttack", "IsDie" };
        parameters.AddRange(bools);
        animator.parameters = parameters.ConvertAll(b => new AnimatorControllerParameter { name = b, type = AnimatorControllerParameterType.Bool }).ToArray();
        animator.clips = new[]
        {
            Clip("死亡", "IsDie", 0.5f, false, Event(0.5f, "DieEvent")),
            Clip("攻击", "IsAttack", 0.4f, false, Event(0.2f, "OpenTargetAnima"), Event(0.4f, "CloseAttackAnima")),
            Clip("跑", "IsRun", 0.4f, true), Clip("待机", null, 1, true),
        };
        var ai = g.AddComponent<T>();
        ai.Speed = speed;
        ai.randomMove = ai.nearPlayer = true;
        ai.attack = attack;
        ai.attackDis = 0.5f;
        ai.DropItem = drops;
        ai.DropProb = dropProb;
        ai.deadClip = new AudioClip { name = "死亡", length = 0.5f };
        Make("攻击点", g.transform).transform.localPosition = new Vector3(-0.4f, 0);
        Make("感叹", g.transform).transform.localPosition = new Vector3(0, 0.8f);
        Make("中心点", g.transform);
        var blood = Make("地图血条", g.transform, typeof(MapBloodTiao)).GetComponent<MapBloodTiao>();
        blood.name = name;
        blood.transform.localPosition = new Vector3(0, 0.6f);
        var bar = Make("BG", blood.transform, typeof(RectTransform));
        foreach (string part in new[] { "等级", "名称" }) Make(part, bar.transform, typeof(RectTransform), typeof(Text));
        foreach (string part in new[] { "高亮血条", "血条" }) Make(part, bar.transform, typeof(RectTransform), typeof(Image));
        bar.SetActive(false);
        var call = Make("呼救", g.transform, typeof(BoxCollider2D), typeof(CallHelp)).GetComponent<BoxCollider2D>();
        call.isTrigger = true;
        call.size = new Vector2(6, 6);
        call.enabled = false;
    });

    /// <summary>The snake, the snake hole's enemy: bites, and drops meat and sometimes its gall.</summary>
    public static GameObject Snake(GameObject meat = null, GameObject gall = null) =>
        Enemy<EnemyAi>("蛇", 40, 4, 25, Strike(4), new[] { meat ?? Drop("肉", 201), gall ?? Drop("蛇胆", 202) }, new[] { 100, 30 });

    /// <summary>The queen bee: bites, shoots stings from 子弹位置 and calls a bee to each child of 蜜蜂位置.</summary>
    static GameObject QueenBee(GameObject bee, GameObject[] drops)
    {
        GameObject g = Enemy<BOSSQueenBee>("蜂后", 150, 4, 20, Strike(4), drops, new[] { 100 }, "RemoteAttack", "IsCall");
        var animator = g.GetComponent<Animator>();
        animator.clips = new[]
        {
            animator.clips[0], animator.clips[1],
            Clip("远程攻击", "RemoteAttack", 0.6f, false, Event(0.3f, "SetRemoteBullet"), Event(0.6f, "CloseSkillAnima")),
            Clip("召唤", "IsCall", 1, false, Event(0.2f, "CreateBee"), Event(1, "CloseCallAnima")),
            animator.clips[2], animator.clips[3],
        };
        var queen = g.GetComponent<BOSSQueenBee>();
        queen.xDis = 0.5f;
        queen.remoteCD = 8;
        queen.callCD = 12;
        queen.Skills = new[] { Shot("毒针", 7), bee };
        g.transform.Find("地图血条").GetComponent<MapBloodTiao>().IsBoss = true;
        Make("子弹位置", g.transform).transform.localPosition = new Vector3(-0.5f, 0);
        var nest = Make("蜜蜂位置", g.transform);
        for (int i = 0; i < 3; i++) Make("位置" + i, nest.transform).transform.localPosition = new Vector3(-0.5f, i - 1);
        Make("召唤的蜜蜂", g.transform);
        return g;
    }

    /// <summary>A spawner that keeps the world's enemy count up, at random free cells (randomPosition) or where it stands.</summary>
    static CreatEnemyOnWorld Spawner(GameObject g, RandomWorld world, bool randomPosition, GameObject[] enemies, int[] chances)
    {
        var spawner = g.AddComponent<CreatEnemyOnWorld>();
        spawner.world = world;
        spawner.randomPosition = randomPosition;
        spawner.enemy = enemies;
        spawner.range = chances;
        spawner.creatTime = 1;
        return spawner;
    }

    /// <summary>The fight's parts of the world: the enemies, the bee hive and snake hole that spawn them, the kill-count
    /// stages under 隐藏要素 with their message and rewards, the kill count on the canvas and the unlock on its Handle.</summary>
    static void Fight(RandomWorld world, Transform canvas)
    {
        GameObject meat = Drop("肉", 201), gall = Drop("蛇胆", 202), honey = Drop("蜂蜜", 203);
        GameObject bee = Enemy<EnemyBothSides>("蜜蜂", 20, 1, 30, Strike(2), new[] { honey }, new[] { 100 });
        bee.GetComponent<EnemyBothSides>().attackOverRandomMove = true;
        bee.GetComponent<EnemyBothSides>().xDis = 0.5f;
        GameObject snake = Snake(meat, gall);
        GameObject queen = QueenBee(bee, new[] { honey });

        // The hive only spawns: it is not a Resources prefab, so a load rebuilds it from its components, and AutoSave skips Tape.
        var hiveSpawner = Spawner(world.objects[23] = Prefab("蜂巢"), null, false, new[] { bee, queen }, new[] { 100, 10 });
        hiveSpawner.creatTime = 3;

        var hole = (world.objects[12] = Prefab("蛇洞", typeof(CreatWormDong))).GetComponent<CreatWormDong>();
        hole.d1 = new[] { snake };
        hole.creatTime = 3;
        hole.min = 1;
        hole.max = 3;

        world.enemyR = true;
        world.worldAnger = new AudioClip { name = "世界的愤怒", length = 60 };
        world.sText = Engine.Prefab("提示", g => Make("Text", g.transform, typeof(RectTransform), typeof(Text), typeof(ScaleText)));
        world.equipReward = new[]
        {
            Drop("奖励发型", 301, ItemTape.发饰), Drop("奖励表情", 302, ItemTape.表情), Drop("奖励护甲", 303, ItemTape.护甲),
            Engine.Prefab("刷新加快", g => Spawner(g, null, true, new[] { snake }, new[] { 100 })),
            Enemy<EnemyAi>("弯月刃守卫", 300, 10, 20, Strike(8), new[] { Drop("弯月刃", 304, ItemTape.武器) }, new[] { 100 }),
            Engine.Prefab("蜂群", g => Spawner(g, null, true, new[] { bee }, new[] { 100 })),
        };
        Transform hidden = world.transform.Find("隐藏要素");
        foreach (string stage in new[] { "怪物增多", "世界愤怒生成器" })
        {
            var g = Make(stage, hidden);
            Spawner(g, world, true, new[] { snake, bee, queen }, new[] { 100, 100, 5 });
            g.SetActive(false);
        }

        Make("击杀数", canvas, typeof(RectTransform), typeof(Text), typeof(KillNum));
        Make("隐退", canvas.Find("Handle"), typeof(RectTransform), typeof(Image)).SetActive(false);
    }

    // ---- HUD, menus, settings, sound and the guide ----

    /// <summary>The screens around the play: the prompt, the on-screen keys, the menu with its settings and guide,
    /// the hidden shop's panel, the sounds and the game font.</summary>
    public static void Hud(UIManager ui, Transform canvas, RandomWorld world, AudioManager audio)
    {
        Sound(audio);
        UITips(ui, canvas);
        Handle(ui, canvas);
        UIMenu menu = Menu(canvas);
        GameSettingsPanel(menu.hm.transform, canvas);
        Guide(menu.hm.transform);
        Shop(menu.transform, world);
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
        var handle = Make("Handle", canvas, typeof(RectTransform));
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
        settings.rockerT = canvas.Find("虚拟摇杆BG");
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

    /// <summary>The hidden shop: A beside it (its trigger covers its cross of cells) opens the Menu/商店 panel.</summary>
    public static void Shop(Transform menu, RandomWorld world)
    {
        GameObject shop = world.objects[13];
        shop.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
        shop.GetComponent<BoxCollider2D>().isTrigger = true;
        shop.AddComponent<EnterUI>().uiName = "商店";
        var panel = Add<Text>("商店", menu);
        panel.text = "隐藏商店";
        panel.gameObject.SetActive(false);
    }

    // ---- Moving through the world: joystick, camera, terrain effects and the room-and-corridor dungeon ----

    /// <summary>What moving through the world needs besides the walk: the joystick where the thumb rests, the body parts
    /// sorted by the head, the breathing head, the map blood bar over the player, the camera's culling trigger, and the
    /// water, forest, big tree and ground prefabs of the overworld with their triggers and scripts.</summary>
    static void MovingThroughTheWorld(GameObject[] objects)
    {
        Engine.Find("Canvas/虚拟摇杆BG").transform.position = new Vector3(250, 250);
        Transform whole = Engine.Find("Player/整体").transform;
        foreach (string part in new[] { "脑袋", "身体" }) whole.Find(part).gameObject.AddComponent<AutoLayer>().IsPlayerBody = true;
        whole.Find("脑袋").gameObject.AddComponent<Breth>();
        MapBlood(whole.parent, "血条").IsPlayer = true;

        GameObject camera = Engine.Find("Main Camera");
        camera.AddComponent<Rigidbody2D>();
        TriggerBox(camera, 18, 10);
        camera.AddComponent<CameraCulling>();

        // The water, forest and ground prefabs (src/Resources/RandomMap) carry their triggers and scripts; ground tiles
        // are static and hidden until the camera's trigger covers them.
        objects[4].AddComponent<AutoLayer>();
    }

    static void TriggerBox(GameObject g, float width, float height)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
    }

    /// <summary>A map blood bar over its owner: a hidden panel with the level, the name, the bar and its trailing highlight.</summary>
    public static MapBloodTiao MapBlood(Transform owner, string name)
    {
        var bar = Add<MapBloodTiao>(name, owner);
        bar.transform.localPosition = new Vector3(0, 1);
        var panel = Make("面板", bar.transform);
        foreach (string text in new[] { "等级", "名称" }) Add<Text>(text, panel.transform);
        foreach (string image in new[] { "高亮血条", "血条" }) Add<Image>(image, panel.transform);
        panel.SetActive(false);
        return bar;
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

    /// <summary>The bars that stay at death (NewHPPanel: HP, AP, shield), the give-up button, and the HUD parts a revive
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
        Make("撤退", canvas, typeof(RectTransform), typeof(Image), typeof(Button), typeof(Retreat));
        foreach (string part in new[] { "SyetemAudio", "击杀数", "时间", "Menu" })
            if (canvas.Find(part) == null) Make(part, canvas, typeof(RectTransform));
    }

    /// <summary>The player's death child, whose clips die and revive (the revive's event reaches ResurrectionTips).</summary>
    static void Death(GameObject player)
    {
        var death = Make("死亡动画", player.transform, typeof(SpriteRenderer), typeof(Animator), typeof(ResurrectionTips));
        death.GetComponent<Animator>().clips = new[] { Clip("死亡", "IsDie", 1, false), Clip("复活", "Resurrection", 1, false, Event(1, "Resurrection")) };
        death.SetActive(false);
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
}
