/*
 * Puts three wood in the bag and opens the picker for a new ItemReceive object. It checks the
 * prompt, the button list, and that OK moves exactly one wood to the receiver. Reopening the
 * picker and choosing the empty button returns the wood to the bag.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The item picker that UIManager.OpenItemSelect opens: its buttons list the bag, OK hands one item over, and
/// the empty first button takes it back.</summary>
public class ItemPickerTests : SceneTest
{
    [Fact]
    public void OkHandsOneOfTheChosenStackToTheReceiverAndTheEmptyButtonTakesItBack()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        Knapsack bag = GameObject.Find("Player").GetComponent<Player>().bag;
        bag.AddItem(GameScene.Wood, 3);
        var receiver = new GameObject("接收", typeof(ItemReceive)).GetComponent<ItemReceive>();
        GameObject picker = Engine.Find("Canvas/物品选择");
        Transform buttons = picker.transform.Find("BG/物品Panel/物品列表");

        UIManager._instance.OpenItemSelect(receiver.gameObject, false, null, true, "选一个");
        Assert.Equal("选一个", picker.transform.Find("BG/提示").GetComponent<Text>().text);
        // Two buttons: the empty one at index 0 and the wood stack at index 1, which shows its
        // count of 3.
        Assert.Equal(2, buttons.childCount);
        Assert.Equal("3", buttons.GetChild(1).Find("数量").GetComponent<Text>().text);
        Engine.Send(buttons.GetChild(1).gameObject, "Select");
        Engine.Send(picker, "OK");
        Assert.False(picker.activeSelf);
        Assert.Equal((GameScene.Wood.id, 1), (receiver.item.id, receiver.item.hold));
        // 3 - 1 = 2 wood stay in the bag.
        Assert.Equal(2, bag.GetItemNum(GameScene.Wood.id));

        // Opened with only the receiver, the picker uses its defaults, and the empty button with
        // OK clears receiver.item and brings the bag back to 3.
        UIManager._instance.OpenItemSelect(receiver.gameObject);
        Engine.Send(buttons.GetChild(0).gameObject, "Select");
        Engine.Send(picker, "OK");
        Assert.Null(receiver.item);
        Assert.Equal(3, bag.GetItemNum(GameScene.Wood.id));
    }
}
