/*
 * Builds a reduced scene of a Canvas with the player, a UIManager holding the ad prompt, and
 * MapSettings wired to a RandomWorld. One test checks the size and enemy-count steps and what Ok
 * writes into the world. Two check the easy-mode toggle, whose grant depends on whether
 * Together.TGSDK has an ad for the placement, and the number of turn-ons that switches it to 地狱模式.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The settings screen before a run: map size, enemy count, and the easy mode behind an ad.</summary>
public class SetUpRunTests : SceneTest
{
    const string Placement = "YOUR_AD_PLACEMENT_ID";
    MapSettings settings;
    UIPlayAd ad;
    ModeImage mode;

    public SetUpRunTests()
    {
        // The lambda builds only the pieces these tests use and captures the ad prompt and the
        // settings into fields.
        Engine.LoadScene(() =>
        {
            var canvas = GameScene.Make("Canvas").transform;
            GameScene.Player(canvas);
            ad = GameScene.AdPrompt(GameScene.Add<UIManager>("UIManager", canvas), canvas);
            settings = GameScene.Settings(canvas, GameScene.Add<RandomWorld>("随机世界"));
        });
        mode = Engine.Find("Canvas/模式").GetComponent<ModeImage>();
        Engine.Frame();
    }

    /// <summary>
    /// Reads the player's first inherent value above a base of 100; for example, 349 reads as 249.
    /// </summary>
    int BonusHP => GameManager._instance.GetPlayer().GetComponent<Attribute>().inherent[0] - 100;
    int Revives => GameManager._instance.GetPlayer().GetComponent<Move>().canResurrectionTimes;

    [Fact]
    public void SizeAndEnemyCountStepClampAndOkWritesTheWorld()
    {
        // With no argument the size shows 200. A +1000 step stops at 500, and -1000 stops at the
        // 100 that Ok later writes into the world.
        settings.SetSize();
        Assert.Equal("200", settings.mapSizeText.text);
        settings.SetSize(1000);
        Assert.Equal(500, settings.size);
        settings.SetSize(-1000);
        settings.SetEnemyNum();
        // A default step followed by -50 leaves the enemy count at 350; the +1000 step after it
        // ends at the 600 asserted below.
        settings.SetEnemyNum(-50);
        Assert.Equal("350", settings.enemyNumText.text);
        settings.SetEnemyNum(1000);

        settings.Ok();

        Assert.Equal(100, settings.rw.width);
        Assert.Equal(100, settings.rw.height);
        Assert.Equal(600, settings.rw.enemyNum);
        // maxEnemy comes out at 120 for an enemy count of 600.
        Assert.Equal(120, settings.rw.maxEnemy);
    }

    [Fact]
    public void WithoutAnAdTheEasyModeIsNotGranted()
    {
        settings.SetPigMode();
        Assert.True(ad.gameObject.activeSelf);
        Assert.Equal("是否播放广告开启傻瓜模式？", ad.tips.text);

        ad.PlayAd();
        Engine.Frame();

        // With no ad given, the prompt reports failure and no effect of the mode applies: no bonus
        // HP, one revive, PigMode 0, and the mode image stays hidden.
        Assert.Equal("广告加载失败！", ad.tips.text);
        Assert.Equal(0, BonusHP);
        Assert.Equal(1, Revives);
        Assert.Equal(0, PlayerPrefs.GetInt("PigMode"));
        Assert.False(mode.GetComponent<Image>().enabled);
    }

    [Fact]
    public void AWatchedAdGrantsTheEasyModeAndTheEleventhTurnOnGivesHellMode()
    {
        // With an ad given for the placement, the test expects PlayAd to close the prompt and
        // grant 249 bonus HP, 3 revives and the pig image.
        Together.TGSDK.GiveAd(Placement);
        settings.SetPigMode();
        ad.PlayAd();
        Engine.Frame();

        Assert.False(ad.gameObject.activeSelf);
        Assert.Equal(249, BonusHP);
        Assert.Equal(3, Revives);
        Assert.True(mode.GetComponent<Image>().enabled);
        Assert.Same(mode.pigImage, mode.GetComponent<Image>().sprite);

        // A second SetPigMode turns the mode off, returning to 0 bonus HP and 1 revive.
        settings.SetPigMode();
        Assert.Equal(0, BonusHP);
        Assert.Equal(1, Revives);
        Assert.Equal("傻瓜模式", settings.transform.Find("BG/傻瓜模式").GetComponent<Text>().text);
        // The first turn-on plus nine more on-off pairs leave pigTimes at 10, consistent with it
        // counting turn-ons.
        for (int i = 1; i < 10; i++) { settings.SetPigMode(); settings.SetPigMode(); }
        Assert.Equal(10, settings.pigTimes);

        // The eleventh turn-on switches the label to 地狱模式, sets that preference to 1 and shows
        // infernalImage, but grants no bonus HP.
        settings.SetPigMode();
        Engine.Frame();

        Assert.Equal("地狱模式", settings.transform.Find("BG/傻瓜模式").GetComponent<Text>().text);
        Assert.Equal(0, BonusHP);
        Assert.Equal(1, PlayerPrefs.GetInt("地狱模式"));
        Assert.Same(mode.infernalImage, mode.GetComponent<Image>().sprite);
    }
}
