/*
 * Checks the GameOver scene in two ways: reached from the built scene through the Retreat give-up,
 * and loaded directly with a set kill count. Saved reads a key back from PlayerPrefs.json in the
 * persistent data path, so the test can see what reached disk. The second test walks every rank
 * edge together with the value one above it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The end of a run: the give-up button loads the GameOver scene, which shows the kills and the rank and keeps the record.</summary>
public class GameOverTests : SceneTest
{
    /// <summary>
    /// Parses the whole file into a key-to-element map and returns the element's text, and a
    /// missing key throws KeyNotFoundException.
    /// </summary>
    static string Saved(string key) => JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(
        File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")))[key].ToString();

    [Fact]
    public void GivingUpShowsTheKillsAndTheRankThenTheStartButtonAndRaisesTheRecord()
    {
        Engine.RegisterScene("GameOver", GameScene.GameOver);
        Engine.LoadScene(GameScene.Build);
        PlayerPrefs.SetInt("kill", 30);
        // The record of 10 is below the run's 30 kills, so it must rise to 30.
        PlayerPrefs.SetInt("Maxkill", 10);
        Engine.Frame();

        Engine.Find("Canvas/Handle/撤退").GetComponent<Retreat>().GameOver();
        Engine.Run(3.5f);

        Assert.Null(GameObject.Find("Player"));
        Assert.True(Engine.Find("Canvas/背景").activeSelf);
        Assert.Equal("击杀数：30", Engine.Find("Canvas/背景/Text").GetComponent<Text>().text);
        // 30 kills lie above 20 and up to 50, which is the third rank.
        Assert.Equal("算是入门了", Engine.Find("Canvas/背景/评价").GetComponent<Text>().text);
        Assert.False(Engine.Find("Canvas/背景/解锁").activeSelf);
        Assert.False(Engine.Find("Canvas/背景/Start").activeSelf);
        Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(30, PlayerPrefs.GetInt("Maxkill"));
        Assert.Equal("算是入门了", Saved("Evaluate"));
        // The start button only shows after three more seconds.
        Engine.Run(3);
        Assert.True(Engine.Find("Canvas/背景/Start").activeSelf);
    }

    [Fact]
    public void EachRankBandEndsAtItsEdgeAndTheTriumphMusicStartsAtTenThousand()
    {
        // Edges are inclusive upper bounds: kill = edges[i] gets ranks[i] and edges[i] + 1 gets
        // ranks[i + 1], so 5 gives the first rank and 6 the second. ranks has one more entry than
        // edges, for counts above 10000.
        int[] edges = { 5, 20, 50, 99, 150, 200, 300, 500, 1000, 3000, 6000, 10000 };
        string[] ranks = { "你退群吧", "这游戏不适合你", "算是入门了", "有点厉害了", "要是以前就通关了", "越来越强了", "人机合一",
            "天神下凡！", "快给秀儿削个苹果！！", "作者都服你！！！", "真是个狠人！", "你开挂了吧？", "传说中的大人物！" };
        for (int i = 0; i < edges.Length; i++)
            for (int kill = edges[i]; kill <= edges[i] + 1; kill++)
            {
                Engine.Reset();
                PlayerPrefs.SetInt("kill", kill);
                Engine.LoadScene(GameScene.GameOver);
                Engine.Run(3.1f);
                var settlement = Object.FindObjectOfType<GameSettlement>();
                Assert.Equal(ranks[kill == edges[i] ? i : i + 1], settlement.tg.GetComponent<Text>().text);
                // Only 10000 and 10001 expect tgBGM, and every lower count expects deBGM.
                Assert.Same(kill >= 10000 ? settlement.tgBGM : settlement.deBGM, Camera.main.GetComponent<AudioSource>().clip);
            }
    }
}
