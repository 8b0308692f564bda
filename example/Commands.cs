/*
 * Reads commands one line at a time, splits each line on whitespace and acts on the first word.
 * Most commands drive Engine: keys, axes, the pointer, running time and loading scenes. Others
 * find an object by path through At, then call a method on it or print what it shows. A malformed
 * line is caught and reported, so later lines still run. At prints its own message when a path
 * fails and returns null, so callers just stop.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Typed input: one command a line, as a person plays. Keys, axes, the pointer, clicks on the scene's objects,
/// running time, and reading the screen. '#' starts a comment line. See README.md for the list.
/// </summary>
public static class Commands
{
    public static void Run(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops empty
            // words. So "axis  Horizontal 1" gives three words.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // A missing word throws IndexOutOfRangeException, a bad number throws FormatException,
            // and an unknown key name throws ArgumentException from Enum.Parse. Any other
            // exception propagates out of Run.
            try { Do(w); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine($"不明白：{line}");
            }
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on every machine locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Do(string[] w)
    {
        switch (w[0])
        {
            // Presses the key for exactly one frame: down, one Engine.Frame, then up. By contrast,
            // hold and release leave the key set until the other command comes.
            case "key": var k = Key(w[1]); Engine.SetKey(k, true); Engine.Frame(); Engine.SetKey(k, false); break;
            case "hold": Engine.SetKey(Key(w[1]), true); break;
            case "release": Engine.SetKey(Key(w[1]), false); break;
            case "axis": Engine.SetAxis(w[1], Number(w[2])); break;
            case "mouse": Engine.SetMouse(new Vector3(Number(w[1]), Number(w[2]))); break;
            case "run": Engine.Run(Number(w[1])); break;
            case "scene":
                // An unknown scene name only prints a message. A known one loads, then one frame
                // runs.
                if (!Engine.HasScene(w[1])) { Console.WriteLine($"没有场景：{w[1]}"); break; }
                UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]);
                Engine.Frame();
                break;
            case "click":
                {
                    GameObject g = At(w[1]);
                    if (g == null) break;
                    // A Button's On Click entry may also show or hide an object.
                    if (w[2] == "SetActive" && w.Length > 3) { g.SetActive(bool.Parse(w[3])); break; }
                    // Looks for an instance method of that name, public or not, on each
                    // MonoBehaviour of the object.
                    if (!g.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod(w[2], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null))
                    { Console.WriteLine($"{w[1]} 没有 {w[2]}"); break; }
                    // At most one argument is passed, typed by Argument.
                    Engine.Send(g, w[2], w.Length > 3 ? new[] { Argument(w[3]) } : new object[0]);
                    break;
                }
            case "show": { GameObject g = At(w[1]); if (g != null) Show(g); break; }
            case "list":
                {
                    // With a path, this lists that object's direct children; without one, the
                    // scene roots. If the path fails, ?. yields null and nothing is listed.
                    var children = w.Length > 1 ? At(w[1])?.transform.Cast<Transform>().Select(t => t.gameObject) : Engine.SceneRoots();
                    if (children == null) break;
                    foreach (GameObject c in children) Console.WriteLine($"  {c.name} {(c.activeSelf ? "开" : "关")} {c.transform.position}");
                    break;
                }
            default: Console.WriteLine($"没有这个命令：{w[0]}"); break;
        }
    }

    static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

    static object Argument(string s)
    {
        // Tried in order, so "3" becomes an int, "3.5" a float and "true" a bool. Anything else
        // stays a string.
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (bool.TryParse(s, out bool b)) return b;
        return s;
    }

    /// <summary>The object at PATH; a part "#N" is the Nth child (from 0), for rows of copies with one name.</summary>
    static GameObject At(string path)
    {
        // Only the part from the first "/#" is walked child by child. For "Canvas/List/#2/Name",
        // Find gets "Canvas/List", then takes child 2, then the child named "Name".
        int cut = path.IndexOf("/#");
        GameObject g = Engine.Find(cut < 0 ? path : path.Substring(0, cut));
        if (cut >= 0)
            foreach (string part in path.Substring(cut + 1).Split('/'))
            {
                if (g == null) break;
                int n;
                Transform t = part.StartsWith("#") && int.TryParse(part.Substring(1), out n)
                    ? (n < g.transform.childCount ? g.transform.GetChild(n) : null) : g.transform.Find(part);
                g = t?.gameObject;
            }
        if (g == null) Console.WriteLine($"没有这个物体：{path}");
        return g;
    }

    /// <summary>What a person sees and hears of an object: whether it shows, where, its colour, its texts and bars, its sounds, its HP/AP, a dungeon's rooms.</summary>
    static void Show(GameObject g)
    {
        var sprite = g.GetComponent<SpriteRenderer>();
        var image = g.GetComponent<Image>();
        // The object counts as shown only if it is active in the hierarchy and its SpriteRenderer
        // and Image, where present, are enabled.
        Console.WriteLine($"{g.name}：{(g.activeInHierarchy && (sprite == null || sprite.enabled) && (image == null || image.enabled) ? "显示" : "隐藏")}，位置 {g.transform.position}" + (sprite != null ? $"，颜色 {sprite.color}" : ""));
        // Texts come from the object and its descendants, and disabled ones are skipped. Sounds
        // come only from the object itself.
        foreach (Text t in g.GetComponentsInChildren<Text>()) if (t.enabled) Console.WriteLine($"  {t.name}：{t.text}");
        foreach (Slider s in g.GetComponentsInChildren<Slider>()) Console.WriteLine($"  {s.name}：{s.value}");
        foreach (AudioSource s in g.GetComponents<AudioSource>()) Console.WriteLine($"  声音 {s.clip?.name}：{(s.isPlaying ? "播放" : "停")}");
        var a = g.GetComponent<Attribute>();
        if (a != null) Console.WriteLine($"  HP {a.HP}/{a.MHP}，AP {a.AP}/{a.MAP}");
        var dungeon = g.GetComponent<RandomDungeon>();
        if (dungeon != null && dungeon.rooms != null)
            foreach (Room r in dungeon.rooms.Where(r => !r.hide)) Console.WriteLine($"  房间 {r.id} {r.type}：格子 {r.position}，{r.width}x{r.height}");
    }
}
