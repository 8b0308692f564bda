using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the smallest scenes the tests need, the way the editor's scene would hold them.
/// </summary>
static class Scene
{
    /// <summary>A fresh engine, a fresh data folder and an ad SDK with no ads.</summary>
    public static void Reset(int seed = 1)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Engine.Reset(seed);
        Together.TGSDK.Reset();
    }

    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>A blank sprite whose texture has the given size.</summary>
    public static Sprite Blank(int w = 32, int h = 32) => Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 32);

    /// <summary>The player with the parts its scripts look up, and the managers they reach.</summary>
    public static GameObject Player()
    {
        Make("GameManager", null, typeof(GameManager));
        var p = Make("Player", null, typeof(Rigidbody2D), typeof(Attribute), typeof(Move), typeof(global::Player));
        p.tag = "Player";
        var whole = Make("整体", p.transform, typeof(SpriteRenderer));
        foreach (string part in new[] { "脑袋", "身体" })
        {
            var g = Make(part, whole.transform, typeof(SpriteRenderer), typeof(Animator));
            for (int i = 0; i < 3; i++) Make("槽" + i, g.transform);
        }
        Make("Weapon", p.transform);
        var attr = p.GetComponent<Attribute>();
        attr.Tape = Attribute.ObjectTape.玩家;
        attr.MHP = attr.HP = 100;
        attr.MAP = 50;
        var pl = p.GetComponent<global::Player>();
        pl.bag = ScriptableObject.CreateInstance<Knapsack>();
        pl.equips = ScriptableObject.CreateInstance<Knapsack>();
        pl.weapons = ScriptableObject.CreateInstance<Knapsack>();
        pl.skills = ScriptableObject.CreateInstance<Knapsack>();
        pl.features = ScriptableObject.CreateInstance<Knapsack>();
        return p;
    }
}
