/*
 * Tests combat in the built scene. Scene loads it and finds the player, the RandomWorld and its 怪物
 * node. World also applies the map settings, builds the map and places the player, for the tests
 * that need a generated world. Spawn puts an enemy prefab at x under 怪物 with the player at the
 * origin, and Shown reads the damage numbers under an object. The kill count lives in the
 * PlayerPrefs key kill, which the tests also set directly to drive the pressure stages.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The fight: enemies spawn and hunt the player, the sword hurts them, they die and count as kills.</summary>
public class FightTests : SceneTest
{
    GameObject player;
    RandomWorld world;
    Transform monsters;

    void Scene()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        player = GameObject.Find("Player");
        world = Object.FindObjectOfType<RandomWorld>();
        monsters = world.transform.Find("怪物");
    }

    /// <summary>The run as the settings screen sets it up: a 100 x 100 world with 100 enemies, the player placed.</summary>
    void World()
    {
        Scene();
        var settings = Object.FindObjectOfType<MapSettings>();
        // The negative arguments are expected to bring the size and the enemy count down to the
        // values in the summary.
        settings.SetSize(-50);
        settings.SetEnemyNum(-200);
        settings.Ok();
        // CreatMap builds the world, two seconds let it settle, and then SetPlayer places the
        // player.
        world.CreatMap();
        Engine.Run(2);
        world.SetPlayer();
    }

    /// <summary>An enemy standing right of the player, facing it, under 怪物 as spawns are.</summary>
    GameObject Spawn(GameObject prefab, float x)
    {
        // The player is reset to the origin first, so x is the enemy's distance to the right of
        // the player.
        player.transform.position = Vector3.zero;
        GameObject g = Object.Instantiate(prefab, new Vector3(x, 0), Quaternion.identity);
        g.transform.SetParent(monsters);
        return g;
    }

    static string[] Shown(GameObject g) => g.GetComponentsInChildren<DispalyHurt>().Select(d => d.text).ToArray();

    [Fact]
    public void AfterGenerationEnemiesStandUnderTheMonsterNodeAndHellModeMakesThemRedAndFiveTimesAsTough()
    {
        World();
        // Hell mode is set after the map is built, and enemies spawned during the next four
        // seconds are expected to carry it.
        PlayerPrefs.SetInt("地狱模式", 1);
        Engine.Run(4);

        EnemyAi[] enemies = monsters.GetComponentsInChildren<EnemyAi>();
        Assert.NotEmpty(enemies);
        Assert.InRange(monsters.childCount, 1, world.maxEnemy);
        // The cap starts at 20, and the kill stages in the next test raise it to 40 and then to
        // 100.
        Assert.Equal(20, world.maxEnemy);
        Attribute bee = enemies.First(e => e.name == "蜜蜂(Clone)").GetComponent<Attribute>();
        Assert.Equal(100, bee.MHP);
        Assert.Equal(Color.red, bee.GetComponent<SpriteRenderer>().color);
        Assert.Equal(10, world.transform.Find("隐藏要素").GetComponentsInChildren<CreatWormDong>().Length);
    }

    [Fact]
    public void KillsRaiseThePressureStageByStageAndHandOutTheRewards()
    {
        World();
        // Setting kills to 100 triggers the first stage on the next frame: the notice text, the
        // 怪物增多 node, a cap of 40 and two spawners under 怪物.
        PlayerPrefs.SetInt("kill", 100);
        Engine.Frame();
        Assert.Equal("怪物增多了！", Object.FindObjectOfType<ScaleText>().text);
        Assert.True(world.transform.Find("隐藏要素/怪物增多").gameObject.activeSelf);
        Assert.Equal(40, world.maxEnemy);
        Assert.Equal(2, monsters.Cast<Transform>().Count(t => t.GetComponent<CreatEnemyOnWorld>() != null));

        // Jumping to 1000 passes the later stages in one frame, and the three notices are compared
        // regardless of order by sorting both sides.
        PlayerPrefs.SetInt("kill", 1000);
        Engine.Frame();
        Assert.Equal(new[] { "生态崩溃！", "世界的愤怒！", "怪物增多了！" }.OrderBy(t => t), Object.FindObjectsOfType<ScaleText>().Select(t => t.text).OrderBy(t => t));
        Assert.True(world.transform.Find("隐藏要素/世界愤怒生成器").gameObject.activeSelf);
        Assert.Same(world.worldAnger, AudioManager._instance.bgmAS.clip);
        Assert.Equal(100, world.maxEnemy);
        // At 1000 kills the hairstyle reward appears, but the expression reward does not.
        Assert.NotNull(GameObject.Find("奖励发型(Clone)"));
        Assert.Null(GameObject.Find("奖励表情(Clone)"));
        Assert.Contains(Object.FindObjectsOfType<DisplayTextOnWrold>(), t => t.text == "获得奖励发型！");
    }

    [Fact]
    public void AnEnemyNoticesThePlayerComesAndBitesWithADamageNumber()
    {
        Scene();
        // The snake starts 2.5 units right of the player and within 0.3 s targets it and shows an
        // exclamation-mark child.
        GameObject snake = Spawn(Resources.Load<GameObject>("Enemy/蛇"), 2.5f);
        Engine.Run(0.3f);
        Assert.Same(player, snake.GetComponent<EnemyAi>().hTarget);
        Assert.NotNull(snake.transform.Find("感叹号(Clone)"));

        Engine.Run(1.5f);
        // After 1.5 s more it has come in from 2.5 to under 1.5 and bitten: HP is between 1 and 99
        // and an 8 shows over the player.
        Assert.True(snake.transform.position.x < 1.5f);
        Assert.InRange(player.GetComponent<Attribute>().HP, 1, 99);
        Assert.Contains("8", Shown(player));
    }

    [Fact]
    public void PressingZBesideAnEnemySwingsTheSwordAtItAndHurtsIt()
    {
        Scene();
        Attribute snake = Spawn(Resources.Load<GameObject>("Enemy/蛇"), 1).GetComponent<Attribute>();
        Engine.Run(0.6f);

        Engine.SetKey(KeyCode.Z, true);
        Engine.Frame();
        Engine.SetKey(KeyCode.Z, false);
        Engine.Run(0.3f);

        Assert.Equal(180, player.transform.eulerAngles.y, 3);
        // The snake ends at 25 HP, with two damage numbers, 5 then 10, shown in child order.
        Assert.Equal(25, snake.HP);
        Assert.Equal(new[] { "5", "10" }, Shown(snake.gameObject));
    }

    [Fact]
    public void KillingAnEnemyCountsOneKillOnceAndLeavesItsDrop()
    {
        Scene();
        GameObject snake = Spawn(Resources.Load<GameObject>("Enemy/蛇"), 1);
        // HP 5, so a single swing is enough to kill it.
        snake.GetComponent<Attribute>().HP = 5;
        Engine.Run(0.6f);

        Engine.SetKey(KeyCode.Z, true);
        Engine.Frame();
        Engine.SetKey(KeyCode.Z, false);
        Engine.Run(1.5f);

        Assert.True(snake == null);
        Assert.Equal(1, PlayerPrefs.GetInt("kill"));
        Assert.Equal("击杀数：1", GameObject.Find("Canvas/击杀数").GetComponent<Text>().text);
        Assert.NotNull(world.transform.Find("肉(Clone)"));
        // Two more seconds pass with the count still at 1, which shows that the death is counted
        // only once.
        Engine.Run(2);
        Assert.Equal(1, PlayerPrefs.GetInt("kill"));
    }

    [Fact]
    public void AnEnemyKilledAsItsBiteCoolsDownDiesWithoutStartingAnotherBite()
    {
        Scene();
        GameObject snake = Spawn(Resources.Load<GameObject>("Enemy/蛇"), 1);
        EnemyAi ai = snake.GetComponent<EnemyAi>();
        // Steps 20 ms at a time, for up to 300 steps, until the snake is in attack stage 3 with
        // under 0.1 s of AttackTime left, so the kill lands then.
        for (int i = 0; i < 300 && !(ai.attackStage == 3 && ai.AttackTime < 0.1f); i++) Engine.Run(0.02f);

        snake.GetComponent<Attribute>().Hurt(999);
        Engine.Run(0.25f);
        // After the fatal hit the animator has IsDie set and IsAttack clear, and half a second
        // later the snake is destroyed.
        Assert.True(snake.GetComponent<Animator>().GetBool("IsDie"));
        Assert.False(snake.GetComponent<Animator>().GetBool("IsAttack"));
        Engine.Run(0.5f);
        Assert.True(snake == null);
    }

    [Fact]
    public void AChargedSwingTurnsAnEnemyToStoneThatStandsStillAndStillDiesWhenItsHPRunsOut()
    {
        Scene();
        GameObject snake = Spawn(Resources.Load<GameObject>("Enemy/蛇"), 1);
        // 200 HP keeps the snake alive through the charged swing, so that the stone state can be
        // watched.
        snake.GetComponent<Attribute>().HP = 200;
        GameObject key = Engine.Find("Canvas/Handle/A");
        Engine.Run(0.6f);
        // Holding the A button for 1.2 s between Down and Up makes the charged swing.
        Engine.Send(key, "Down");
        Engine.Run(1.2f);
        Engine.Send(key, "Up");
        Engine.Run(0.3f);

        Assert.Equal(Color.gray, snake.GetComponent<SpriteRenderer>().color);
        Assert.False(snake.GetComponent<EnemyAi>().enabled);
        Vector3 stone = snake.transform.position;
        int hp = player.GetComponent<Attribute>().HP;
        Engine.Run(0.5f);
        // During half a second as stone, the snake does not move and the player's HP does not
        // change.
        Assert.Equal(stone, snake.transform.position);
        Assert.Equal(hp, player.GetComponent<Attribute>().HP);

        // A further 200 damage still kills it, counts the kill and leaves the meat drop.
        snake.GetComponent<Attribute>().Hurt(200);
        Engine.Run(1);
        Assert.True(snake == null);
        Assert.Equal(1, PlayerPrefs.GetInt("kill"));
        Assert.NotNull(world.transform.Find("肉(Clone)"));
    }

    [Fact]
    public void TheQueenBeeShootsAStingThenCallsThreeBeesOntoThePlayer()
    {
        Scene();
        player.GetComponent<Attribute>().HP = 1000;
        // The queen comes from index 1 of the enemy list of objects[23]'s CreatEnemyOnWorld, and
        // 1000 HP keeps the player alive through the stings.
        GameObject queen = Spawn(world.objects[23].GetComponent<CreatEnemyOnWorld>().enemy[1], 1.2f);
        bool stung = false;
        // Fifty 0.1 s steps record whether a 毒针 clone existed at any of them, since a sting may be
        // gone by the end.
        for (int i = 0; i < 50; i++)
        {
            Engine.Run(0.1f);
            stung |= GameObject.Find("毒针(Clone)") != null;
        }
        Assert.True(stung);
        // During the sting phase the queen is still the only child under 怪物.
        Assert.Equal(1, monsters.childCount);

        Engine.Run(5);
        EnemyAi[] bees = monsters.GetComponentsInChildren<EnemyAi>().Where(e => e.name == "蜜蜂(Clone)").ToArray();
        // Five seconds later at least three bees are there, and every one of them targets the
        // player.
        Assert.True(bees.Length >= 3);
        Assert.All(bees, b => Assert.Same(player, b.hTarget));
    }

    [Fact]
    public void DefenceCutsEachHitACriticalDoublesWhatGetsThroughAndFatalIgnoresDefence()
    {
        Scene();
        Attribute snake = Spawn(Resources.Load<GameObject>("Enemy/蛇"), 5).GetComponent<Attribute>();
        snake.DP = 4;
        // Returns the HP lost to one Hurt call with the given value and tape, with the player as
        // the source.
        int Hit(int value, int tape)
        {
            int before = snake.HP;
            snake.Hurt(value, tape, player);
            return before - snake.HP;
        }
        // With DP 4, tape 1 takes 10 - 4 = 6 and 0 for a value of 3, tape 2 takes (10 - 4) x 2 =
        // 12 and 1 for a value of 3, and tape 3 takes the full 10.
        Assert.Equal(6, Hit(10, 1));
        Assert.Equal(0, Hit(3, 1));
        Assert.Equal(12, Hit(10, 2));
        Assert.Equal(1, Hit(3, 2));
        Assert.Equal(10, Hit(10, 3));
        // Hurt with the player as the source also records the player as the snake's attacker.
        Assert.Same(player, snake.GetComponent<EnemyAi>().attacker);
    }
}
