/*
 * Runs one game scene twice to check the capsule box hand-off. The first start puts a helmet in
 * the bag and sends it through the picker at the box. It then checks that the box is gone and that
 * GameManager holds the item as an (id, count) pair. The second start collects the helmet from the
 * receiving box and checks that the pair is back to zero.
 */
using UnityEngine;
using Xunit;

/// <summary>The capsule box: A opens it, the picker sends an item, and the receiving box of a later start hands it out.</summary>
public class CapsuleBoxTests : SceneTest
{
    GameObject player;

    void Start()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        player = GameObject.Find("Player");
    }

    /// <summary>
    /// Presses Z and releases it after a single frame.
    /// </summary>
    void PressA()
    {
        Engine.SetKey(KeyCode.Z, true);
        Engine.Frame();
        Engine.SetKey(KeyCode.Z, false);
    }

    [Fact]
    public void AnItemSentFromTheCapsuleBoxIsHandedOutInTheNextStart()
    {
        Start();
        player.GetComponent<Player>().bag.AddItem(GameScene.Helmet);
        GameObject box = GameObject.Find("胶囊仓");
        player.transform.position = box.transform.position;
        Engine.Run(0.2f);
        PressA();
        Transform buttons = Engine.Find("Canvas/物品选择/BG/物品Panel/物品列表").transform;
        // Child 1 is chosen because child 0 of this list is the empty button, as ItemPickerTests
        // shows.
        Engine.Send(buttons.GetChild(1).gameObject, "Select");
        Engine.Send(Engine.Find("Canvas/物品选择"), "OK");
        Engine.Run(0.2f);
        Assert.Equal(1f, Time.timeScale);
        // The player moves off the box before the two-second run, and the box is then expected to
        // be destroyed.
        player.transform.position += new Vector3(5, 0);
        Engine.Run(2);

        Assert.True(box == null);
        Assert.Equal(0, player.GetComponent<Player>().bag.GetItemNum(GameScene.Helmet.id));
        Assert.Equal(new Vector2(GameScene.Helmet.id, 1), GameManager.GetCapsuleBinItem());

        Start();
        GameObject get = GameObject.Find("胶囊接收仓");
        player.transform.position = get.transform.position;
        Engine.Run(0.2f);
        PressA();
        // The second press comes 1.2 seconds after the first, and the helmet is only expected in
        // the bag after both presses.
        Engine.Run(1.2f);
        PressA();
        Engine.Run(2);
        Assert.Equal(1, player.GetComponent<Player>().bag.GetItemNum(GameScene.Helmet.id));
        Assert.Equal(Vector2.zero, GameManager.GetCapsuleBinItem());
    }
}
