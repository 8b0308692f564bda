/*
 * Runs the ability screen end to end in a built scene. The player gets one ability in the skill
 * bag and a crystal in the item bag. The test then equips the ability on bar slot 0 through the
 * picker, holds and releases that slot to aim and use it, levels it with the crystal, and takes it
 * off while it cools down. Each Pick follows OpenItemSelect and SetIndex, and the checks read the
 * bar slot, the skill manager's bag, the info texts and the player's attributes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The ability screen: equipping an ability on the bar through the picker, aiming it, and levelling it up.</summary>
public class AbilityTests : SceneTest
{
    /// <summary>
    /// Selects the first list entry whose item has the given name, confirms with OK, then runs one
    /// frame; First throws when nothing matches, which fails the test.
    /// </summary>
    static void Pick(string name)
    {
        Transform list = Engine.Find("Canvas/异能/物品选择/BG/物品Panel/物品列表").transform;
        list.Cast<Transform>().First(b => b.GetComponent<ItemReceive>().item?.itemName == name).GetComponent<ItemReceive>().Select();
        Engine.Find("Canvas/异能/物品选择").GetComponent<UISelectItem>().OK();
        Engine.Frame();
    }

    [Fact]
    public void AnAbilityEquippedFromTheSkillBagIsAimedUsedAndLevelledWithACrystal()
    {
        Engine.LoadScene(GameScene.Build);
        Engine.Frame();
        Player player = GameObject.Find("Player").GetComponent<Player>();
        player.skills.AddItem(GameScene.GoldenBoy());
        Item crystal = ScriptableObject.CreateInstance<Item>();
        crystal.itemName = "异能晶石";
        crystal.itemTape = ItemTape.异能晶石;
        crystal.sexp = 10;
        player.bag.AddItem(crystal);
        GameObject screen = Engine.Find("Canvas/异能");
        screen.SetActive(true);
        var abilities = screen.GetComponent<UISkill>();

        abilities.OpenItemSelect(true);
        abilities.SetIndex(0);
        Pick("小金人");

        var bar = Engine.Find("Canvas/Handle/技能栏").GetComponent<UIUseSkill>();
        Assert.Equal("小金人", bar.transform.GetChild(0).GetComponent<ItemReceive>().item.itemName);
        Assert.Equal("小金人", Engine.Find("Canvas/UISkillManager").GetComponent<UISkillManeger>().uiSkillKnapsack.items[0].itemName);
        // Holding slot 0 for 0.3 seconds brings up the aim cursor on the spawned clone. Releasing
        // hides the cursor and uses the ability, and the AP check of 40 reflects that use.
        bar.OnMouseDown(0);
        Engine.Run(0.3f);
        GameObject cursor = GameObject.Find("小金人(Clone)").transform.Find("方向光标").gameObject;
        Assert.True(cursor.activeSelf);
        bar.OnMouseUp(0);
        Assert.False(cursor.activeSelf);
        Assert.Equal(40, player.GetComponent<Attribute>().AP);

        abilities.OpenItemSelect(false);
        abilities.SetIndex(0);
        Pick("异能晶石");
        // UpLevel spends the crystal picked into the screen (sexp 10) and takes the equipped
        // ability to level 2, as the info texts below show.
        abilities.UpLevel();

        Assert.Equal(2, bar.transform.GetChild(0).GetComponent<ItemReceive>().item.skillLevel);
        Transform info = screen.transform.Find("BG/异能信息/信息0");
        Assert.Equal("小金人ⅠⅠ", info.Find("itemName").GetComponent<Text>().text);
        Assert.Equal("冷却：4秒", info.Find("冷却").GetComponent<Text>().text);
        // The crystal's id was never set, so it is counted under 0.
        Assert.Equal(0, player.bag.GetItemNum(0));

        // Taken off (the picker's empty choice) while its button cools down: the button comes back when it ends.
        Engine.Run(3.5f);
        abilities.OpenItemSelect(true);
        abilities.SetIndex(0);
        // OK with nothing selected is the empty choice, and it clears slot 0.
        Engine.Find("Canvas/异能/物品选择").GetComponent<UISelectItem>().OK();
        // Five more seconds outlast the four-second cooldown shown above, so the emptied button is
        // expected to be interactable again.
        Engine.Run(5);
        Assert.Null(bar.transform.GetChild(0).GetComponent<ItemReceive>().item);
        Assert.True(bar.transform.GetChild(0).GetChild(0).GetComponent<Button>().interactable);
    }
}
