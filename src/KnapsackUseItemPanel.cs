/*
 * Uses or discards the selected bag item, asking for a count first when the stack holds more than
 * one. Each action takes two calls. With num at 0 and a stack above one, the first call opens the
 * number panel with its slider set from 1 to the stack size and returns; a later call with num set
 * carries the action out. Afterwards num goes back to 0 and EquipOver runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class KnapsackUseItemPanel : KnapsackEquipPanel {
	public GameObject numPanel;
	public GameObject knapsackClose;
	public int num;

	public void UseItem(){
		if(item==null || item.use==false)
			return;


		// Example: hold 5 with num 0 opens the panel; hold 1 with num 0 becomes num 1 and is used
		// at once.
		if(item.hold>1 && num==0){
			numPanel.SetActive(true);
			numPanel.GetComponent<KnapsackNumPanel>().text="想要<color=yellow>使用</color>多少个？";
			numPanel.GetComponent<KnapsackNumPanel>().isUse = true;
			GameObject slider = numPanel.transform.Find("Slider").gameObject;
			slider.GetComponent<Slider>().minValue=1;
			slider.GetComponent<Slider>().maxValue=item.hold;
			numPanel.GetComponent<KnapsackNumPanel>().RefreshText();
			return;
		}else if(num==0){
			num=1;
		}

		// The item's prefab is instantiated to apply the effect; it receives the count and the
		// item and runs the uses.
		GameObject g = Instantiate(item.gameObject);
		g.GetComponent<UseItem>().num=num;
		g.GetComponent<UseItem>().item = item;
		g.GetComponent<UseItem>().StartCoroutine(g.GetComponent<UseItem>().UseAllNum());
		if(g.GetComponent<SpriteRenderer>()!=null && g.GetComponent<SpriteRenderer>().sprite==null){
			g.GetComponent<SpriteRenderer>().sprite = item.image;
		}
		// Items flagged noConsume keep their count after use.
		if(!item.noConsume)
			playerBag.RemoveItem(item.index,num);

		num = 0;
		EquipOver();
	}
	//丢弃物品
	public void DiscardItem(){
		if(item==null)
			return;

		if(item.hold>1 && num==0){
			numPanel.SetActive(true);
			numPanel.GetComponent<KnapsackNumPanel>().text="想要<color=yellow>丢弃</color>多少个？";
			GameObject slider = numPanel.transform.Find("Slider").gameObject;
			slider.GetComponent<Slider>().minValue=1;
			slider.GetComponent<Slider>().maxValue=item.hold;
			numPanel.GetComponent<KnapsackNumPanel>().isUse = false;
			numPanel.GetComponent<KnapsackNumPanel>().RefreshText();
			return;
		}else if(num==0){
			num=1;
		}

		// Discarding the whole stack empties the bag slot; otherwise only hold is reduced.
		if(num==item.hold){
			playerBag.items[item.index] = null;
		}else{
			item.hold-=num;
		}

		num = 0;
		EquipOver();
	}

}
