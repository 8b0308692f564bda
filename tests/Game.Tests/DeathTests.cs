/*
 * Tests the player's death in the built scene, with the GameOver scene registered so that an ended
 * run can load it. Shoot builds a bullet prefab aimed at the player side and spawns it on the
 * target. Die fires a 500-damage shot and runs six seconds. The first test revives through a
 * granted ad and then dies again to reach the settlement. The second test fails the ad, cancels it
 * and checks that the revive is spent and the player removed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player's death: the death clip and the ad prompt, a revive by a watched ad, or the end of the run.</summary>
public class DeathTests : SceneTest
{
    GameObject player;
    UIPlayAd ad;

    /// <summary>
    /// xUnit makes a new instance per test, so each test starts from this freshly loaded scene with
    /// the player at the origin and the ad panel found.
    /// </summary>
    public DeathTests()
    {
        Engine.RegisterScene("GameOver", GameScene.GameOver);
        Engine.LoadScene(GameScene.Build);
        player = GameObject.Find("Player");
        player.transform.position = Vector3.zero;
        ad = Engine.Find("Canvas/广告").GetComponent<UIPlayAd>();
        Engine.Frame();
    }

    /// <summary>An enemy's shot lands on the target and hits it for the damage given.</summary>
    internal static void Shoot(GameObject target, int damage) => Object.Instantiate(Engine.Prefab("子弹", g =>
    {
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<BoxCollider2D>().isTrigger = true;
        var shot = g.AddComponent<Bullet>();
        // usePlayer is set and useEnemy cleared, so the shot lands on the player, whose HP the
        // tests then read.
        shot.usePlayer = true;
        shot.useEnemy = false;
        // Aggressivity is the damage dealt, and DamageTests expects 30 here to take 100 HP down to
        // 70.
        shot.Aggressivity = damage;
    }), target.transform.position, Quaternion.identity);

    void Die()
    {
        Shoot(player, 500);
        // 500 damage is far above the 100 HP the player has, and six seconds covers the death
        // before the prompt is checked.
        Engine.Run(6);
    }

    [Fact]
    public void DyingPlaysTheDeathClipAndOpensTheAdPromptAWatchedAdRevivesAndTheNextDeathEndsTheRun()
    {
        // The save file is created empty so that the test can see the death delete it.
        string save = Path.Combine(Application.persistentDataPath, "byBin.txt");
        File.WriteAllText(save, "");
        Animator death = player.transform.Find("死亡动画").GetComponent<Animator>();
        GameSettings settings = Engine.Find("Canvas/Menu/功能/设置").GetComponent<GameSettings>();
        // Toggles the first settings switch and refreshes switch 0 before the death, and after the
        // revive the bgm audio source is expected to be silent.
        settings.transform.GetChild(0).GetChild(0).GetComponent<ChangeSprite>().Press();
        settings.RefreshAllSwitch(0);

        Die();

        Assert.False(File.Exists(save));
        Assert.False(player.transform.Find("整体").gameObject.activeSelf);
        Assert.True(death.GetCurrentAnimatorStateInfo(0).IsName("死亡"));
        // The camera is expected to zoom in below 1.2 on death and to return to 4 after the
        // revive.
        Assert.True(Camera.main.orthographicSize < 1.2f);
        Assert.True(Engine.Find("Canvas/NewHPPanel").activeSelf);
        Assert.False(Engine.Find("Canvas/Handle/技能栏").activeInHierarchy);
        Assert.True(ad.gameObject.activeSelf);
        Assert.Equal("是否观看广告进行复活？", ad.tips.text);

        // Grants an ad so that PlayAd succeeds; without it, as the second test shows, PlayAd
        // reports a load failure.
        Together.TGSDK.GiveAd("YOUR_AD_UNIT_ID");
        ad.PlayAd();
        Assert.False(ad.gameObject.activeSelf);
        Engine.Run(0.5f);
        Assert.True(death.GetCurrentAnimatorStateInfo(0).IsName("复活"));
        // The revive clip is checked 0.5 s in, and 0.6 s more lets the revive finish before the
        // state is read.
        Engine.Run(0.6f);

        Attribute attr = player.GetComponent<Attribute>();
        Assert.Equal(100, attr.HP);
        Assert.True(attr.invincible);
        Assert.True(player.transform.Find("整体").gameObject.activeSelf);
        Assert.False(death.gameObject.activeSelf);
        Assert.Equal(4, Camera.main.orthographicSize);
        Assert.True(Engine.Find("Canvas/ExpStrip").activeSelf);
        Assert.False(AudioManager._instance.bgmAS.isPlaying);
        Assert.All(new[] { "虚拟摇杆BG", "WeaponManager", "技能栏" }, part => Assert.True(Engine.Find("Canvas/Handle/" + part).activeInHierarchy));
        // Holding right for half a second must move the player more than 0.2 units, which shows
        // that control is back.
        float x = player.transform.position.x;
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        Engine.SetAxis("Horizontal", 0);
        Assert.True(player.transform.position.x > x + 0.2f);
        // Sorted by length, the two floating texts are the revives left and the five-second
        // invincibility notice.
        Assert.Equal(new[] { "复活剩余0次", "获得5秒无敌时间！" }, Object.FindObjectsOfType<DisplayTextOnWrold>().Select(t => t.text).OrderBy(t => t.Length));

        // Waiting five seconds outlasts the invincibility, and with no revive left the next death
        // brings up the settlement.
        Engine.Run(5);
        Die();
        Assert.NotNull(Object.FindObjectOfType<GameSettlement>());
    }

    [Fact]
    public void ARevivePromptDeclinedStillUsesUpTheReviveAndEndsTheRun()
    {
        Die();
        ad.PlayAd();
        Assert.Equal("广告加载失败！", ad.tips.text);
        ad.Cancel();
        // One frame after the cancel, the player object is gone and the settlement is present.
        Assert.Equal(0, player.GetComponent<Move>().canResurrectionTimes);
        Engine.Frame();
        Assert.Null(GameObject.Find("Player"));
        Assert.NotNull(Object.FindObjectOfType<GameSettlement>());
    }
}
