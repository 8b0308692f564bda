/*
 * Builds one overworld in the constructor and shares it with both tests through the world field.
 * MapSettings sets the size, Ok applies the settings, CreatMap starts generation, and frames run
 * until IsOver reports it finished. The first test checks the finished grid, the content groups
 * under the world, and the inactive 竹林 sub-map with its two ChangeMap entrances. The second walks
 * the player through an entrance and back, checking where it lands each way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Ok button generates the overworld; the loading screen's button places the player.</summary>
public class OverworldTests : SceneTest
{
    readonly RandomWorld world;

    public OverworldTests()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        var settings = Object.FindObjectOfType<MapSettings>();
        world = settings.rw;
        // The tests expect a 100 by 100 grid after this step.
        settings.SetSize(-100);
        settings.Ok();
        world.CreatMap();
        // Generation spans frames, so the loop allows up to 30 and stops early once IsOver is
        // true; the first test then asserts it did finish.
        for (int i = 0; i < 30 && !world.IsOver(); i++) Engine.Frame();
    }

    [Fact]
    public void OkGeneratesTheWorldAndThePlayerLandsOnAFreeCell()
    {
        Assert.True(world.IsOver());
        Assert.Equal("Over", world.tips);
        Assert.Equal(new[] { 100, 100 }, new[] { world.map.GetLength(0), world.map.GetLength(1) });
        // Every border cell of the 100 by 100 grid must hold a nonzero value.
        for (int i = 0; i < 100; i++)
            Assert.All(new[] { world.map[i, 0], world.map[i, 99], world.map[0, i], world.map[99, i] }, c => Assert.NotEqual(0, c));
        foreach (string kind in new[] { "水", "墙", "树林", "杂项", "竹林", "隐藏要素", "外壁", "土地" })
            Assert.True(world.transform.Find(kind).childCount > 0, kind);
        Assert.Equal(10, world.transform.Find("隐藏要素").Cast<Transform>().Count(t => t.name == "蛇洞(Clone)"));

        // The bamboo sub-map is expected as the first child of the world's parent, already built
        // but inactive.
        Transform bamboo = world.transform.parent.GetChild(0);
        Assert.NotNull(bamboo.GetComponent<RandomBamboo>());
        Assert.False(bamboo.gameObject.activeSelf);
        var entrances = world.transform.Find("竹林").GetComponentsInChildren<ChangeMap>();
        Assert.Equal(2, entrances.Length);
        Assert.All(entrances, e => Assert.Equal(bamboo.name, e.mapName));

        world.SetPlayer();
        Vector3 p = GameObject.Find("Player").transform.position;
        // Adding 49.5 turns a world position into a grid index, because cell i is centred at i -
        // 49.5. For example, x = 0.5 gives index 50 and x = -49.5 gives index 0.
        int x = (int)(p.x + 49.5f), y = (int)(p.y + 49.5f);
        // The landing cell and its four neighbours must all be 0, the value the test treats as
        // free.
        Assert.All(new[] { world.map[x, y], world.map[x - 1, y], world.map[x + 1, y], world.map[x, y - 1], world.map[x, y + 1] }, c => Assert.Equal(0, c));
        Assert.Equal((Vector2)p, (Vector2)Camera.main.transform.position);
    }

    [Fact]
    public void StandingOnABambooEntranceBuildsTheBambooMapAndLeadsBack()
    {
        world.SetPlayer();
        Transform bamboo = world.transform.parent.GetChild(0);
        ChangeMap entrance = world.transform.Find("竹林").GetComponentInChildren<ChangeMap>();
        GameObject player = GameObject.Find("Player");
        player.transform.position = entrance.transform.position;
        // A short run gives ChangeMap frames to react to the player standing on the entrance.
        Engine.Run(0.2f);

        Assert.True(bamboo.gameObject.activeSelf);
        Assert.False(world.gameObject.activeSelf);
        var map = bamboo.GetComponent<RandomBamboo>();
        Assert.Equal(40, map.width);
        Vector3 inside = map.entryCoordinate[entrance.direction];
        // The bamboo map is 40 wide, so an entry coordinate is offset by -20 and then +0.5 to
        // reach a cell centre. For example, an entry at (3, 7) puts the player at (-16.5, -12.5).
        Assert.Equal(new Vector3(-20 + inside.x + 0.5f, -20 + inside.y + 0.5f), player.transform.position);
        var exits = bamboo.GetComponentsInChildren<ChangeMap>();
        Assert.Equal(6, exits.Length);
        Assert.All(exits, e => Assert.Equal(world.name, e.mapName));

        // The exit used for the trip back is the one whose coordinate equals the worldCoordinate
        // stored for the entrance's direction.
        ChangeMap exit = System.Array.Find(exits, e => e.coordinate == map.worldCoordinate[entrance.direction]);
        player.transform.position = exit.transform.position;
        Engine.Run(0.2f);

        Assert.True(world.gameObject.activeSelf);
        Assert.False(bamboo.gameObject.activeSelf);
        Vector2 c = map.worldCoordinate[entrance.direction];
        // Back in the 100-wide world the offset is -50. For example, c = (10, 20) gives (-39.5,
        // -29.5).
        Assert.Equal(new Vector3(-50 + c.x + 0.5f, -50 + c.y + 0.5f), player.transform.position);
    }
}
