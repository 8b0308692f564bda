/*
 * Loads the Dungeon scene, lets RandomDungeon build for three seconds, and then checks the result
 * from the spawned tiles and the room list. The first test flood-fills over floor tile positions
 * from the entrance room to show that every shown room is connected. The second test runs for
 * three seeds. It checks that room sizes are odd and in range, that shown rooms lie inside the
 * map, and that there is exactly one entrance and one end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The room-and-corridor dungeon: `scene Dungeon` lays out rooms on Start and draws their floors, walls and
/// the corridors between them.</summary>
public class DungeonTests : SceneTest
{
    /// <summary>
    /// Registers and loads the scene by name through SceneManager, runs three seconds so that its
    /// Start can build the map, and returns the generator.
    /// </summary>
    static RandomDungeon Draw()
    {
        Engine.RegisterScene("Dungeon", GameScene.Dungeon);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Dungeon");
        Engine.Run(3);
        return Object.FindObjectOfType<RandomDungeon>();
    }

    [Fact]
    public void LoadingTheDungeonDrawsItsRoomsAndTheCorridorsBetweenThem()
    {
        RandomDungeon dungeon = Draw();
        // Floor tiles are gathered as a set of 2D positions so that the walk below can test
        // neighbours by exact whole-unit coordinates.
        var floors = new HashSet<Vector2>(Engine.SceneRoots().Where(g => g.name == "地板(Clone)").Select(g => (Vector2)g.transform.position));
        Assert.Contains(Engine.SceneRoots(), g => g.name == "墙壁(Clone)");
        // A floor cell beside each shown room's centre, in world units.
        Vector2 Beside(Room r) => r.position + r.center - new Vector2(dungeon.width / 2 - 1.5f, dungeon.height / 2 - 0.5f);
        Room[] shown = dungeon.rooms.Where(r => !r.hide).ToArray();
        Room entrance = shown.Single(r => r.type == RoomType.入口);

        // Walking the floor from the entrance reaches every shown room.
        var reached = new HashSet<Vector2> { Beside(entrance) };
        // Breadth-first search: each dequeued cell tries its four neighbours, and reached.Add
        // returns false for a cell already seen. Each cell is therefore queued once, and the loop
        // ends when no new floor is adjacent.
        var open = new Queue<Vector2>(reached);
        while (open.Count > 0)
        {
            Vector2 p = open.Dequeue();
            foreach (Vector2 step in new[] { new Vector2(1, 0), new Vector2(-1, 0), new Vector2(0, 1), new Vector2(0, -1) })
                if (floors.Contains(p + step) && reached.Add(p + step)) open.Enqueue(p + step);
        }
        // More than one shown room is required, so the reachability check covers at least one room
        // besides the entrance.
        Assert.True(shown.Length > 1);
        Assert.All(shown, r => Assert.Contains(Beside(r), reached));
    }

    /// <summary>
    /// The same checks run once for each of the seeds 1, 2 and 3.
    /// </summary>
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void RoomsAreOddAndWithinTheirBoundsAndTheEntranceAndEndAreSet(int seed)
    {
        Engine.Reset(seed);
        RandomDungeon dungeon = Draw();
        Room[] shown = dungeon.rooms.Where(r => !r.hide).ToArray();
        Assert.InRange(dungeon.rooms.Length, dungeon.minRoomNum, dungeon.maxRoomNum);
        foreach (Room r in dungeon.rooms)
        {
            // An odd size gives a remainder of 1, e.g. 7 % 2 = 1, and this is checked for hidden
            // rooms as well.
            Assert.Equal(1, r.width % 2);
            Assert.Equal(1, r.height % 2);
            // The range allows one above maxRoomSize; for example, with a maxRoomSize of 10 a room
            // of 11 still passes.
            Assert.InRange(r.width, dungeon.minRoomSize, dungeon.maxRoomSize + 1);
            Assert.InRange(r.height, dungeon.minRoomSize, dungeon.maxRoomSize + 1);
        }
        foreach (Room r in shown)
        {
            // Only shown rooms must fit, with position x from 0 to map width minus room width so
            // that the far edge stays on the map.
            Assert.InRange(r.position.x, 0, dungeon.width - r.width);
            Assert.InRange(r.position.y, 0, dungeon.height - r.height);
        }
        Assert.Single(shown, r => r.type == RoomType.入口);
        Assert.Single(shown, r => r.type == RoomType.终点);
    }
}
