/*
 * Toggles the HUD menu twice, expecting hm and hd to swap active state and the animator to enter
 * 飞出 and then 飞回. It then places objects[13] of the RandomWorld one unit to the player's right and
 * presses the on-screen VirtualKey. After that it expects the 商店 panel to open, the key's parent
 * to hide and Move.AKey to return false.
 */
using UnityEngine;
using Xunit;

/// <summary>The HUD: the menu slides out and back, and the on-screen A key beside a building opens its panel.</summary>
public class MenuTests : SceneTest
{
    [Fact]
    public void TheMenuButtonSwapsThePanelsAndTheAKeyBesideTheShopOpensItsPanel()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        UIMenu menu = Object.FindObjectOfType<UIMenu>();

        menu.ControlFly();
        Engine.Frame();
        Assert.True(menu.hm.activeSelf);
        Assert.False(menu.hd.activeSelf);
        Assert.True(menu.anima.GetCurrentAnimatorStateInfo(0).IsName("飞出"));
        menu.ControlFly();
        Engine.Frame();
        Assert.False(menu.hm.activeSelf);
        Assert.True(menu.hd.activeSelf);
        Assert.True(menu.anima.GetCurrentAnimatorStateInfo(0).IsName("飞回"));

        GameObject player = GameObject.Find("Player");
        Object.Instantiate(Object.FindObjectOfType<RandomWorld>().objects[13], player.transform.position + Vector3.right, Quaternion.identity);
        // One frame after spawning lets the scene react to the new object before the VirtualKey is
        // looked up and pressed.
        Engine.Frame();
        VirtualKey key = Object.FindObjectOfType<VirtualKey>();
        key.Down();
        Engine.Frame();

        Assert.True(menu.transform.Find("商店").gameObject.activeSelf);
        Assert.False(key.transform.parent.gameObject.activeSelf);
        Assert.False(player.GetComponent<Move>().AKey());
    }
}
