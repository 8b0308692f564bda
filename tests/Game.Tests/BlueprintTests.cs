using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Blueprint research: technologies and materials in, game hours, and the blueprint they choose.</summary>
public class BlueprintTests : SceneTest
{
    static Item Load(string path) => Resources.Load<Item>("Knapsack/锻造系统/" + path);

    static void Put(Transform panel, params string[] items)
    {
        for (int i = 0; i < items.Length; i++) panel.GetChild(i).GetComponent<ItemReceive>().item = Load(items[i]);
        panel.GetComponent<UIBuleprintTechnology>().RefreshPanel();
    }

    /// <summary>Researches with the technology and the materials and returns what the tips show when it is done.</summary>
    static string Research(string technology, params string[] materials)
    {
        GameObject screen = Engine.Find("Canvas/蓝图研发");
        var make = screen.GetComponent<UIBuleprintMake>();
        Put(make.technologyG, technology);
        Put(make.materialG, materials);
        make.Press();
        Engine.Run(30);
        make.Press();
        string text = Engine.Find("Canvas/UI提示获得物品").activeSelf ? Engine.Find("Canvas/UI提示获得物品/BG/提示").GetComponent<Text>().text
            : Engine.Find("Canvas/UI提示/BG/提示").GetComponent<Text>().text;
        Engine.Find("Canvas/UI提示获得物品").SetActive(false);
        return text;
    }

    [Fact]
    public void TheTechnologyAndTheMaterialsChooseBetweenTheTwoBlueprints()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        Engine.Find("Canvas/蓝图研发").SetActive(true);

        Assert.Equal("研发出了石刀蓝图", Research("技术/打磨技术", "材料/藤条", "材料/燧石"));
        Assert.Equal("研发出了藤盾蓝图", Research("技术/编织技术", "材料/藤条", "材料/藤条"));
        Assert.Equal("蓝图设计失败", Research("技术/打磨技术", "材料/藤条", "材料/藤条"));
    }
}
