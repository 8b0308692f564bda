/*
 * Reuses the technology slot panel for materials: pressing a slot opens the shared item picker,
 * limited to material items and aimed at that slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBuleprintMaterial : UIBuleprintTechnology
{
    public override void Press(int index)
    {
        selectItemUI.GetComponent<UISelectItem>().tips = "选择材料";
        selectItemUI.GetComponent<UISelectItem>().receiver = transform.GetChild(index).gameObject;
        selectItemUI.GetComponent<UISelectItem>().tape.Clear();
        selectItemUI.GetComponent<UISelectItem>().tape.Add(ItemTape.材料);
        selectItemUI.GetComponent<UISelectItem>().RC = this;
        selectItemUI.SetActive(true);
    }
}
