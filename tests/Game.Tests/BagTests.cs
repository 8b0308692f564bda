using UnityEngine;
using Xunit;

/// <summary>The bag's panels: selecting a cell, using a stack with the count panel, discarding, the experience item,
/// and an item that is not used up.</summary>
public class BagTests : SceneTest
{
    GameObject player;
    Knapsack bag;

    /// <summary>The scene with the given items in the bag (by their field on GameScene, set as the scene is built), and
    /// the bag opened as KnapsackOpen does.</summary>
    void OpenBag(params (string item, int num)[] items)
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        player = GameObject.Find("Player");
        bag = player.GetComponent<Player>().bag;
        foreach (var (item, num) in items) bag.AddItem((Item)typeof(GameScene).GetField(item).GetValue(null), num);
        Engine.Find("Canvas/Knapsack").SetActive(true);
        Engine.Send(Engine.Find("Canvas/Knapsack/BG/背包"), "SetGameSpeed");
        Engine.Frame();
    }

    void Click(string path, string method, params object[] args) => Engine.Send(Engine.Find("Canvas/Knapsack/BG/" + path), method, args);

    /// <summary>A press on a cell, a frame after the cells were drawn.</summary>
    void Select(int cell)
    {
        Engine.Frame();
        Engine.Send(Engine.Find("Canvas/Knapsack/BG/背包").transform.GetChild(cell).Find("物品").gameObject, "Press");
        Engine.Frame();
    }

    [Fact]
    public void UsingTwoOfAStackOfThreeFoodsHealsTwiceLeavesOneAndDiscardingTakesTheLast()
    {
        OpenBag(("Food", 3));
        player.GetComponent<Attribute>().HP = 50;
        Click("物品面板", "UseItem");
        Assert.False(Engine.Find("Canvas/Knapsack/BG/数量面板").activeSelf);

        Select(0);
        Click("物品面板", "UseItem");
        Click("数量面板", "PressDown", 1);
        Click("数量面板", "PressUp");
        Click("数量面板", "Press");
        Assert.Equal(70, player.GetComponent<Attribute>().HP);
        Engine.Find("Canvas/Knapsack").SetActive(false);
        Engine.Run(0.5f);

        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(90, player.GetComponent<Attribute>().HP);
        Assert.Equal(1, bag.GetItemNum(GameScene.Food.id));
        Engine.Find("Canvas/Knapsack").SetActive(true);
        Select(0);
        Click("物品面板", "DiscardItem");
        Assert.Equal(0, bag.GetItemNum(GameScene.Food.id));
    }

    [Fact]
    public void HoldingTheCountButtonAddsOneEveryFifthOfASecond()
    {
        OpenBag(("Food", 20));
        Select(0);
        Click("物品面板", "UseItem");
        Click("数量面板", "PressDown", 1);
        Engine.Run(0.5f);
        Click("数量面板", "PressUp");
        Assert.Equal(4, Engine.Find("Canvas/Knapsack/BG/数量面板/Slider").GetComponent<UnityEngine.UI.Slider>().value);
    }

    [Fact]
    public void TheExperienceItemRaisesTheLevelAndTheGuideItemOpensTheGuideAndStays()
    {
        OpenBag(("ExpCrystal", 1), ("GuideBook", 1));
        Select(0);
        Click("物品面板", "UseItem");
        Select(0);
        Click("物品面板", "UseItem");
        Engine.Find("Canvas/Knapsack").SetActive(false);
        Engine.Run(0.5f);

        Assert.Equal(1, player.GetComponent<Player>().nowLevel);
        Assert.True(Engine.Find("Canvas/新手秘典").activeSelf);
        Assert.Equal(1, bag.GetItemNum(GameScene.GuideBook.id));
        Assert.Equal(0, bag.GetItemNum(GameScene.ExpCrystal.id));
    }
}
