using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the game scene, sets up a run on the settings screen, generates the overworld,
/// places the player and walks a few seconds, printing what the game did.
/// With standard input redirected, it builds the scene, runs one frame and then plays the typed commands (Commands).
/// Arguments: [map size, 100 to 500] [random seed].
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int size = args.Length > 0 ? int.Parse(args[0]) : 150;
        int seed = args.Length > 1 ? int.Parse(args[1]) : 1;
        Engine.Reset(seed);
        if (Environment.GetEnvironmentVariable("GAME_LOG") != null) Engine.Logger = Console.WriteLine;
        Engine.RegisterScene("Game", GameScene.Build);
        Engine.RegisterScene("Dungeon", GameScene.Dungeon);
        Engine.RegisterScene("GameOver", GameScene.GameOver);
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        if (Console.IsInputRedirected)
        {
            Commands.Run(Console.In);
            return;
        }

        var settings = UnityEngine.Object.FindObjectOfType<MapSettings>();
        var world = settings.rw;
        settings.SetSize(size - settings.size);
        settings.SetEnemyNum(0);
        Console.WriteLine($"设置：地图 {settings.mapSizeText.text}，怪物 {settings.enemyNumText.text}");
        // The Ok button of the settings screen.
        settings.Ok();
        world.CreatMap();

        string tips = null;
        for (int frame = 0; !world.IsOver(); frame++)
        {
            if (world.tips != tips) Console.WriteLine(tips = world.tips);
            if (Engine.Errors.Count > 0 || frame > 100) { Console.WriteLine("生成失败"); Environment.Exit(1); }
            Engine.Frame();
        }
        Console.WriteLine(world.tips);
        // The loading screen's button.
        world.SetPlayer();
        Engine.Frame();

        int free = 0;
        foreach (int cell in world.map) if (cell == 0) free++;
        Console.WriteLine($"地图 {world.width}x{world.height}：空地 {free}，占用 {world.map.Length - free}");
        foreach (Transform child in world.transform)
        {
            var kinds = child.Cast<Transform>().GroupBy(t => t.name.Replace("(Clone)", "")).Select(g => $"{g.Key} {g.Count()}");
            Console.WriteLine($"  {child.name}：{string.Join("，", kinds)}");
        }
        foreach (Transform sub in world.transform.parent)
            if (sub != world.transform)
                Console.WriteLine($"子地图 {sub.name}：{(sub.gameObject.activeSelf ? "开启" : "关闭")}，入口 " +
                    UnityEngine.Object.FindObjectsOfType<ChangeMap>().Count(c => c.mapName == sub.name));

        GameObject player = GameObject.Find("Player");
        var attr = player.GetComponent<Attribute>();
        Console.WriteLine($"玩家：格子 {Cell(world, player)}，位置 {player.transform.position}，HP {attr.HP}/{attr.MHP}，AP {attr.AP}/{attr.MAP}");
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(2);
        Engine.SetAxis("Horizontal", 0);
        Engine.Run(1);
        Console.WriteLine($"向右走 2 秒后：格子 {Cell(world, player)}，位置 {player.transform.position}，相机 {Camera.main.transform.position}");
        Console.WriteLine($"脚本错误：{Engine.Errors.Count}");
    }

    static string Cell(RandomWorld world, GameObject g)
    {
        Vector3 p = g.transform.position;
        return $"({Mathf.FloorToInt(p.x + world.width / 2)}, {Mathf.FloorToInt(p.y + world.height / 2)})";
    }
}
