/*
 * Drives the blueprint research screen in a built scene. One test picks a technology and two
 * materials from the bag through the picker and checks the hours shown and the progress text as
 * game time passes. It then collects the blueprint into the bag. The other test fills the slots
 * directly with Put and reads the tip left by each research, showing which combinations give which
 * blueprint and which fail.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Blueprint research: technologies and materials in, game hours, and the blueprint they choose.</summary>
public class BlueprintTests : SceneTest
{
    /// <summary>
    /// Item assets are loaded by their path under the forging folder in Resources, for example
    /// "技术/打磨技术".
    /// </summary>
    static Item Load(string path) => Resources.Load<Item>("Knapsack/锻造系统/" + path);

    /// <summary>
    /// Puts the items straight into the panel's first slots, bypassing the picker and the bag.
    /// RefreshPanel then makes the panel read them. Slots past the given items keep whatever they
    /// held.
    /// </summary>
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

    static void Pick(Transform panel, int slot, string name)
    {
        // Press opens the picker for that slot, and OK then fills the slot with the chosen entry.
        panel.GetComponent<UIBuleprintTechnology>().Press(slot);
        Transform list = Engine.Find("Canvas/物品选择/BG/物品Panel/物品列表").transform;
        list.Cast<Transform>().First(b => b.GetComponent<ItemReceive>().item?.itemName == name).GetComponent<ItemReceive>().Select();
        Engine.Find("Canvas/物品选择").GetComponent<UISelectItem>().OK();
    }

    [Fact]
    public void PickedTechnologyAndMaterialsGiveTheBlueprintAfterTheResearchHours()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        Knapsack bag = GameObject.Find("Player").GetComponent<Player>().bag;
        foreach (string item in new[] { "技术/打磨技术", "材料/燧石", "材料/藤条" }) bag.AddItem(Load(item));
        GameObject screen = Engine.Find("Canvas/蓝图研发");
        screen.SetActive(true);
        var make = screen.GetComponent<UIBuleprintMake>();

        make.Press();
        Assert.Equal("没有选择技术!!!", Engine.Find("Canvas/UI提示/BG/提示").GetComponent<Text>().text);

        Pick(make.technologyG, 0, "打磨技术");
        Pick(make.materialG, 0, "燧石");
        Pick(make.materialG, 1, "藤条");
        Assert.Equal("需 时：2时", screen.transform.Find("研发需时").GetComponent<Text>().text);
        make.Press();
        // Twenty seconds shows one of the two hours done and thirty shows it finished, which is
        // why Research waits 30 seconds.
        Engine.Run(20);
        Assert.Equal("设计中：1/2 (时)", screen.transform.Find("进度条/Text").GetComponent<Text>().text);
        Engine.Run(10);
        Assert.Equal("设计完成", screen.transform.Find("进度条/Text").GetComponent<Text>().text);
        make.Press();
        Engine.Find("Canvas/UI提示获得物品/BG").GetComponent<UIGetItem>().Press();

        Assert.Equal(1, bag.GetItemNum(150));
        Assert.Equal(0, bag.GetItemNum(145) + bag.GetItemNum(146));
    }

    [Fact]
    public void TheTechnologyAndTheMaterialsChooseBetweenTheTwoBlueprints()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        Engine.Find("Canvas/蓝图研发").SetActive(true);

        // These calls go through Put, so nothing is needed in the bag. Each call overwrites the
        // technology slot and both material slots, so the results don't depend on one another.
        Assert.Equal("研发出了石刀蓝图", Research("技术/打磨技术", "材料/藤条", "材料/燧石"));
        Assert.Equal("研发出了藤盾蓝图", Research("技术/编织技术", "材料/藤条", "材料/藤条"));
        Assert.Equal("蓝图设计失败", Research("技术/打磨技术", "材料/藤条", "材料/藤条"));
    }
}
