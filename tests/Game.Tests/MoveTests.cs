using UnityEngine;
using Xunit;

/// <summary>Walking: the axes move the player, and the body's run clip plays while it moves.</summary>
public class MoveTests : SceneTest
{
    [Fact]
    public void WalkingPlaysTheRunClipWhoseEventsBobThePlayerUpAndDown()
    {
        Engine.LoadScene(GameScene.Build);
        GameObject player = GameObject.Find("Player");
        player.transform.position = Vector3.zero;
        Animator body = player.transform.Find("整体/身体").GetComponent<Animator>();
        Engine.Frame();

        Engine.SetAxis("Horizontal", 1);
        Engine.Run(0.2f);
        Assert.True(body.GetCurrentAnimatorStateInfo(0).IsName("跑"));
        Assert.Equal(0.1f, player.transform.position.y, 3);
        Engine.Run(0.2f);
        Assert.Equal(0f, player.transform.position.y, 3);
        Assert.True(player.transform.position.x > 0);

        Engine.SetAxis("Horizontal", 0);
        Engine.Run(0.2f);
        Assert.False(body.GetCurrentAnimatorStateInfo(0).IsName("跑"));
    }
}
