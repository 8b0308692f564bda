/*
 * Tests levelling in the built scene through Player.AddExp, and Floating collects the texts of the
 * DisplayTextOnWrold objects on screen. A level pauses the game behind three distinct feature
 * cards until one is chosen. The tests also cover how the experience bar fades, and how a bonus
 * adds to a gain that crosses several levels and stops at the final one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Experience and levels: the feature cards a level opens, and the rules of a gain.</summary>
public class LevelTests : SceneTest
{
    static string[] Floating() => Object.FindObjectsOfType<DisplayTextOnWrold>().Select(d => d.text).ToArray();

    [Fact]
    public void ALevelOpensThreeFeatureCardsAndThePickedOneIsOwnedAndApplies()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        GameObject p = GameObject.Find("Player");
        Player player = p.GetComponent<Player>();

        // 21 experience reaches level 2, raises MHP to 170, and opens the card choice with
        // timeScale at 0.
        player.AddExp(21);
        Engine.Frame();

        Assert.Equal(2, player.nowLevel);
        Assert.Equal(170, p.GetComponent<Attribute>().MHP);
        GameObject select = Engine.Find("Canvas/特性选择");
        Assert.True(select.activeSelf);
        Assert.Equal(0, Time.timeScale);
        string[] names = select.transform.Find("选择").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        Assert.Equal(3, names.Distinct().Count());

        // Picking card 1 closes the choice and restores timeScale 1, and that card, 复活术, adds one
        // revive to make 2.
        select.GetComponent<UIFeatureSelect>().RefershIndex(1);
        select.GetComponent<UIFeatureSelect>().OK();

        Assert.False(select.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(names[1], player.features.items[0].itemName);
        Assert.Equal("复活术", names[1]);
        Assert.Equal(2, p.GetComponent<Move>().canResurrectionTimes);
        GameObject card = Engine.Find("Canvas/特性牌");
        card.SetActive(true);
        Assert.Equal("可复活次数+1", card.transform.Find("说明").GetComponent<Text>().text);
        Engine.Find("Canvas/特性面板").SetActive(true);
        // The panel is activated and refreshed before its first slot is read.
        Engine.Find("Canvas/特性面板/特性").GetComponent<FeaturePanel>().RefeshFeature();
        Assert.Equal("复活术", Engine.Find("Canvas/特性面板/特性/特性0/名称").GetComponent<Text>().text);
    }

    [Fact]
    public void TheExperienceBarFadesOnceWhenIdleAndAGainWhileItFadesShowsItAgain()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        Player player = GameObject.Find("Player").GetComponent<Player>();
        ExpStrip bar = Engine.Find("Canvas/ExpStrip").GetComponent<ExpStrip>();

        player.AddExp(1);
        // After 9 idle seconds the alpha is mid-fade between 0.3 and 0.9, and a new gain brings it
        // back to 1 within 3 seconds.
        Engine.Run(9);
        Assert.InRange(bar.bg.color.a, 0.3f, 0.9f);
        player.AddExp(1);
        Engine.Run(3);
        Assert.Equal(1f, bar.bg.color.a);
    }

    [Fact]
    public void TheBonusRaisesAGainWhichPassesSeveralLevelsUpToTheLast()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        GameObject p = GameObject.Find("Player");
        Player player = p.GetComponent<Player>();
        // An expAddition of 10 gives the 50-point gain a bonus of 5, shown as 进化度+55(+5).
        p.GetComponent<Move>().expAddition = 10;

        player.AddExp(50);
        Engine.Run(0.1f);

        Assert.Contains("进化度+55(+5)", Floating());
        // 55 points pass two levels to reach 3 with 5 left over, 6 evolution points and two
        // pending card choices.
        Assert.Equal(3, player.nowLevel);
        Assert.Equal(5, player.nowExp);
        Assert.Equal(6, player.evolution);
        Assert.Equal(2, Engine.Find("Canvas/特性选择").GetComponent<UIFeatureSelect>().times);

        // A further gain at the final level is only reported and leaves nowExp at 5.
        player.AddExp(10);
        Engine.Run(0.1f);
        Assert.Contains("已达到最终进化", Floating());
        Assert.Equal(5, player.nowExp);
    }
}
