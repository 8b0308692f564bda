using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Finding items: A uncovers a hidden spot of the world and picks up what lies there; the weight it adds.</summary>
public class PickUpTests : SceneTest
{
    GameObject player;

    void PressA()
    {
        Engine.SetKey(KeyCode.Z, true);
        Engine.Frame();
        Engine.SetKey(KeyCode.Z, false);
    }

    /// <summary>The roast-meat spot of the world laid at the player's feet, uncovered and emptied with A.</summary>
    void UncoverAndPickUp(float weightBearing = 50)
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        player = GameObject.Find("Player");
        player.GetComponent<Move>().weightBearing = player.GetComponent<Move>().weightBearingInherent = weightBearing;
        Object.Instantiate(Object.FindObjectOfType<RandomWorld>().objects[21], player.transform.position, Quaternion.identity);
        Engine.Run(0.1f);
        PressA();
        Engine.Run(1.2f);
        PressA();
        Engine.Run(2);
    }

    [Fact]
    public void AUncoversAHiddenSpotAndPicksUpItsStackWhichTheBagsFirstCellShows()
    {
        UncoverAndPickUp();

        Assert.Equal(3, player.GetComponent<Player>().bag.GetItemNum(GameScene.Food.id));
        Assert.Empty(Object.FindObjectsOfType<ItemOnWorld>());
        Engine.Find("Canvas/Knapsack").SetActive(true);
        Transform cell = Engine.Find("Canvas/Knapsack/BG/背包").transform.GetChild(0);
        Assert.Equal("3", cell.Find("物品/数量").GetComponent<Text>().text);
    }

    [Fact]
    public void APickUpPastTheWeightLimitIsStillTakenButLeavesThePlayerOverloaded()
    {
        UncoverAndPickUp(1);

        Move move = player.GetComponent<Move>();
        Assert.Equal(3, player.GetComponent<Player>().bag.GetItemNum(GameScene.Food.id));
        Assert.Equal(2, move.weightStage);
        Slider bar = Engine.Find("Canvas/负重条").GetComponent<Slider>();
        Assert.Equal((1f, 1f), (bar.value, bar.maxValue));
    }
}
