using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The terrain round the player: water slows the walk, a forest makes the body see-through, the camera shows the
/// ground it covers, the head breathes, the body parts sort by height, and the map blood bar shows a hit.</summary>
public class TerrainTests : SceneTest
{
    /// <summary>How far one second of walking right carries the player from `start`, once it has come to rest.</summary>
    static float Walk(GameObject player, Vector3 start)
    {
        player.transform.position = start;
        Engine.Run(0.5f);
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(1);
        Engine.SetAxis("Horizontal", 0);
        Engine.Run(2);
        return player.transform.position.x - start.x;
    }

    [Fact]
    public void WaterSlowsTheWalkTheForestHidesTheBodyAndTheCameraShowsTheGroundItCovers()
    {
        Engine.LoadScene(GameScene.Build);
        GameObject player = GameObject.Find("Player");
        GameObject[] objects = Object.FindObjectOfType<RandomWorld>().objects;
        for (int x = 0; x < 8; x++) Object.Instantiate(objects[2], new Vector3(x + 0.5f, -9.5f), Quaternion.identity);
        Object.Instantiate(objects[3], new Vector3(3.5f, 9.5f), Quaternion.identity);
        GameObject near = Object.Instantiate(objects[18], new Vector3(0, 0), Quaternion.identity);
        GameObject far = Object.Instantiate(objects[18], new Vector3(40, 0), Quaternion.identity);
        SpriteRenderer body = player.transform.Find("整体/身体").GetComponent<SpriteRenderer>();

        float onGrass = Walk(player, new Vector3(0.5f, 0.5f));
        float inWater = Walk(player, new Vector3(0.5f, -9.5f));
        Assert.True(inWater < onGrass * 0.7f, $"{inWater} in water, {onGrass} on grass");
        Assert.True(near.GetComponent<SpriteRenderer>().enabled);
        Assert.False(far.GetComponent<SpriteRenderer>().enabled);

        Walk(player, new Vector3(1.5f, 9.5f));
        Assert.Equal(0.7f, body.color.a, 3);
        Walk(player, new Vector3(4.5f, 9.5f));
        Assert.Equal(1f, body.color.a, 3);
        Assert.Equal(player.transform.position.x, Camera.main.transform.position.x, 1);
        // The head breathes, and the body sorts by the head's height.
        Transform head = player.transform.Find("整体/脑袋");
        Assert.NotEqual(1f, head.localScale.x);
        Assert.Equal((int)(-head.position.y * 100), body.sortingOrder);
    }

    [Fact]
    public void AHitShowsTheMapBloodBarWhichFadesAwayWhenLeftAlone()
    {
        Engine.LoadScene(GameScene.Build);
        GameObject player = GameObject.Find("Player");
        GameObject panel = player.transform.Find("血条").GetChild(0).gameObject;
        Engine.Frame();

        player.GetComponent<Attribute>().Hurt(30);
        Engine.Run(1);
        Assert.True(panel.activeSelf);
        Assert.Equal(0.7f, panel.transform.Find("血条").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("Lv.0", panel.transform.Find("等级").GetComponent<Text>().text);
        Assert.Equal("普通人", panel.transform.Find("名称").GetComponent<Text>().text);

        Engine.Run(6);
        Assert.False(panel.activeSelf);
    }
}
