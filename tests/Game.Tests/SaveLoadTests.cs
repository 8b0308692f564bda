/*
 * Exercises AutoSave's SaveGameObject and LoadGameObject, which round-trip the scene through a
 * BinaryFormatter file named byBin.txt under Application.persistentDataPath. The first test
 * records the player, bag, kill count, map, enemies and sub-map, saves, disturbs them, loads and
 * compares. The second writes a file by hand whose value type the load rejects, and the third
 * loads with no file at all.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>The save and load buttons: AutoSave writes byBin.txt and builds the saved objects again from it.</summary>
public class SaveLoadTests : SceneTest
{
    public SaveLoadTests() => Engine.LoadScene(GameScene.Build);

    /// <summary>
    /// Flattens every ChangeMap into mapName followed by its position and joins them with spaces.
    /// One string comparison then checks that the same entrances come back in the same order.
    /// </summary>
    static string Entrances() => string.Join(" ", Object.FindObjectsOfType<ChangeMap>().Select(c => c.mapName + c.transform.position));

    [Fact]
    public void LoadingGivesBackThePlayerTheBagTheKillsAndTheWorldAsSaved()
    {
        Engine.Frame();
        var settings = Object.FindObjectOfType<MapSettings>();
        settings.SetSize(-100);
        settings.Ok();
        settings.rw.CreatMap();
        Engine.Run(1);
        settings.rw.SetPlayer();
        GameObject player = GameObject.Find("Player");
        // A runtime Item with id 7 and maxHold 3 gives the bag a stack of 2 whose id and count can
        // be read back after loading.
        var apple = ScriptableObject.CreateInstance<Item>();
        apple.id = 7;
        apple.maxHold = 3;
        Knapsack bag = player.GetComponent<Player>().bag;
        bag.AddItem(apple, 2);
        PlayerPrefs.SetInt("kill", 4);
        player.GetComponent<Attribute>().HP = 80;
        // A snake under 怪物 with HP 25 checks that an enemy keeps its own HP and that nowEnemy ends
        // up matching 怪物's child count.
        Object.Instantiate(Resources.Load<GameObject>("Enemy/蛇"), settings.rw.transform.Find("怪物")).GetComponent<Attribute>().HP = 25;
        Vector3 saved = player.transform.position;
        // Clone copies the grid, so the reference cannot change along with the live map.
        int[,] map = (int[,])settings.rw.map.Clone();
        string bamboo = settings.rw.transform.parent.GetChild(0).name, entrances = Entrances();
        int spots = Object.FindObjectsOfType<HideItem>().Length;
        var save = Object.FindObjectOfType<AutoSave>();

        save.SaveGameObject();
        // The 保存成功 text appears through a DisplayTextOnWrold object, which is how the test sees
        // that the save ran.
        Assert.Contains(Object.FindObjectsOfType<DisplayTextOnWrold>(), t => t.text == "保存成功");
        // Position, HP, bag and kill count are each changed before loading, so each assertion
        // below can only pass if the load restored that value.
        player.transform.position += Vector3.right * 3;
        player.GetComponent<Attribute>().HP -= 30;
        player.GetComponent<Player>().bag.Clear();
        PlayerPrefs.SetInt("kill", 5);
        GameManager.WorldOK();
        save.LoadGameObject();
        // Loading gets half a second of frames before the scene is inspected.
        Engine.Run(0.5f);

        // The player is looked up again by name so the checks apply to whatever object carries it
        // after loading.
        player = GameObject.Find("Player");
        Assert.Equal(saved, player.transform.position);
        Assert.Equal(80, player.GetComponent<Attribute>().HP);
        Assert.Equal(("Player", "石剑"), (player.tag, player.GetComponent<Move>().weapon.name));
        Assert.Single(player.GetComponentsInChildren<Weapon>());
        Assert.NotNull(player.transform.Find("整体/身体").GetComponent<Animator>());
        Assert.Same(bag, player.GetComponent<Player>().bag); // the bag that the bag's panels hold
        // Assert.Single fails unless the bag holds exactly the one saved stack.
        Item item = Assert.Single(bag.items);
        Assert.Equal(new[] { 7, 2 }, new[] { item.id, item.hold });
        Assert.Equal(4, PlayerPrefs.GetInt("kill"));
        var world = Object.FindObjectOfType<RandomWorld>();
        // xUnit compares the two int[,] grids element by element against the copy taken before
        // saving.
        Assert.Equal(map, world.map);
        Attribute snake = world.transform.Find("怪物/蛇(Clone)").GetComponent<Attribute>();
        Assert.Equal((Attribute.ObjectTape.敌人, 25), (snake.Tape, snake.HP));
        Assert.Equal(world.transform.Find("怪物").childCount, world.nowEnemy);
        Transform sub = world.transform.parent.GetChild(0);
        Assert.Equal(bamboo, sub.name);
        Assert.False(sub.gameObject.activeSelf);
        Assert.Equal(entrances, Entrances());
        HideItem[] hidden = Object.FindObjectsOfType<HideItem>(); // the hidden spots come back as themselves, items and all
        Assert.Equal(spots, hidden.Length);
        Assert.NotEmpty(hidden);
        // The true argument includes inactive children, so a spot passes if any ItemOnWorld under
        // item, hidden or not, has a thisitem.
        Assert.All(hidden, h => Assert.True(h.GetComponent<BoxCollider2D>().isTrigger
            && h.transform.Find("item").GetComponentsInChildren<ItemOnWorld>(true).Count(i => i.thisitem != null) > 0));
        // MapManagerr must point at the overworld again, and the player must be the first entry of
        // saveEspecially.
        Assert.Same(world.gameObject, Object.FindObjectOfType<MapManagerr>().nowMap);
        Assert.Same(player.transform, save.saveEspecially[0]);
        Assert.Contains(Object.FindObjectsOfType<DisplayTextOnWrold>(), t => t.text == "读取成功");
        Assert.False(Engine.Find("Canvas/读档关闭").activeSelf);
    }

    [Fact]
    public void ASaveFileHoldingATypeTheGameNeverSavesIsRefusedAndClosedSoASaveCanReplaceIt()
    {
        Engine.Frame();
        GameObject player = GameObject.Find("Player");
        // The HP entry claims a value of type System.Version, which the load is expected to
        // refuse.
        var component = new ComponentJson { type = typeof(Attribute) };
        component.dataNames.Add("HP");
        component.dataValues.Add(new System.Version(1, 0));
        component.dataTypes.Add(typeof(System.Version));
        var saved = new GameObjectJson { name = "Player" };
        saved.components.Add(component);
        using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "byBin.txt")))
            new BinaryFormatter { SurrogateSelector = TypeReference.Selector() }.Serialize(file, new List<GameObjectJson> { saved });
        var save = Object.FindObjectOfType<AutoSave>();

        // The load must throw SerializationException, and the next frame must show the same Player
        // object untouched.
        Assert.Throws<SerializationException>(() => save.LoadGameObject());
        Engine.Frame();
        Assert.Same(player, GameObject.Find("Player"));
        // A save right after the failed load must succeed, which requires byBin.txt to have been
        // released.
        save.SaveGameObject();
        Assert.Contains(Object.FindObjectsOfType<DisplayTextOnWrold>(), t => t.text == "保存成功");
    }

    [Fact]
    public void LoadingWithNoSaveFileChangesNothing()
    {
        Engine.Frame();
        GameObject player = GameObject.Find("Player"), world = GameObject.Find("存档物体");

        // With no byBin.txt the load must leave both objects in place and show no message.
        Object.FindObjectOfType<AutoSave>().LoadGameObject();
        Engine.Frame();

        // Unity's bool conversion is false for destroyed objects, so this also checks that neither
        // was destroyed.
        Assert.True(player && world);
        Assert.Same(player, GameObject.Find("Player"));
        Assert.Same(world, GameObject.Find("存档物体"));
        Assert.Empty(Object.FindObjectsOfType<DisplayTextOnWrold>());
    }
}
