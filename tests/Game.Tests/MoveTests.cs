/*
 * Checks walking driven two ways, by the Horizontal axis and by a simulated drag of the on-screen
 * joystick knob, both advanced through Engine frames. The first test follows the body Animator
 * into and out of 跑 and the height bob during the run. The second checks the UIVirtualRocker
 * output, the player's facing, the camera trailing behind, and that everything settles once the
 * knob is released.
 */
using UnityEngine;
using Xunit;

/// <summary>Walking: the axes or the on-screen joystick move the player, the body's run clip plays while it moves, the camera follows.</summary>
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
        // Two readings 0.2 s apart catch the player lifted 0.1 units and then back at 0, while x
        // has still advanced.
        Assert.Equal(0.1f, player.transform.position.y, 3);
        Engine.Run(0.2f);
        Assert.Equal(0f, player.transform.position.y, 3);
        Assert.True(player.transform.position.x > 0);

        Engine.SetAxis("Horizontal", 0);
        Engine.Run(0.2f);
        Assert.False(body.GetCurrentAnimatorStateInfo(0).IsName("跑"));
    }

    [Fact]
    public void DraggingTheJoystickMovesThePlayerUntilLetGoAndTheCameraFollows()
    {
        Engine.LoadScene(GameScene.Build);
        GameObject player = GameObject.Find("Player");
        player.transform.position = Vector3.zero;
        GameObject knob = GameObject.Find("Canvas/Handle/虚拟摇杆BG/摇杆");
        Engine.Frame();

        Engine.SetMouse(new Vector3(250, 250));
        Engine.Send(knob, "OnMouseDown");
        // A 150-pixel drag to the right of the press point is expected to give a horizontal value
        // of exactly 1.
        Engine.SetMouse(new Vector3(400, 250));
        Engine.Run(1);
        Assert.Equal(1f, knob.GetComponent<UIVirtualRocker>().horizontal);
        Assert.True(player.transform.position.x > 1);
        // The camera may trail the player by up to 0.3 units but must not lead it.
        Assert.InRange(player.transform.position.x - Camera.main.transform.position.x, 0, 0.3f);
        // A yaw of 180 degrees is the facing the test expects while moving right under the
        // joystick.
        Assert.Equal(180f, player.transform.eulerAngles.y, 1);

        Engine.Send(knob, "OnMouseUp");
        // Two seconds let the player come to rest before its x is sampled; one more second then
        // shows it stays put.
        Engine.Run(2);
        float stopped = player.transform.position.x;
        Engine.Run(1);
        Assert.Equal(stopped, player.transform.position.x, 1);
        // Letting go returns the knob to (250, 250), where the press began.
        Assert.Equal(new Vector2(250, 250), (Vector2)knob.transform.position);
        Assert.Equal(stopped, Camera.main.transform.position.x, 1);
    }
}
