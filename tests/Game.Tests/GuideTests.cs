/*
 * Pages the 图鉴 guide past both ends and checks that it stops there, then checks that every Text in
 * the scene uses the FontSet font.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The guide pages stop at their ends; the texts on screen take the game's font.</summary>
public class GuideTests : SceneTest
{
    [Fact]
    public void PagingTheGuideStopsAtItsLastAndFirstPagesAndTheTextsTakeTheGameFont()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        ZZTJ guide = Engine.Find("Canvas/Menu/功能/图鉴").GetComponent<ZZTJ>();
        // Joins the names of the active children of tj with commas, so a single active page reads
        // as its name alone.
        string Showing() => string.Join(",", guide.tj.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));

        // Eight steps forward stop on page 7, and a step of -10 stops on page 1.
        for (int i = 0; i < 8; i++) guide.RefreshIndex(1);
        Assert.Equal("第7页", Showing());
        guide.RefreshIndex(-10);
        Assert.Equal("第1页", Showing());

        Font font = Object.FindObjectOfType<FontSet>().font;
        Assert.All(Object.FindObjectsOfType<Text>(), t => Assert.Same(font, t.font));
    }
}
