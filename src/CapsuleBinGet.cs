/*
 * Spawns the item stored for a capsule bin beside the bin once its opening animation has played.
 * Start reads the stored pair from GameManager, with x as the item id and y as the count, and
 * hides the bin when x is 0. Update then waits for the player's key press inside the trigger and
 * for the animator's idle state before spawning.
 */
using UnityEngine;

public class CapsuleBinGet : MonoBehaviour {

	private bool enter = false;
	/// <summary>
	/// Cleared after the first spawn, so the idle state, which lasts many frames, yields only one
	/// item.
	/// </summary>
	private bool ok = true;
	private GameObject player;
	private Animator anima;
	private int id;
	private int num;
	// Use this for initialization
	void Start () {
		 player = GameManager._instance.GetPlayer ();
		 anima = GetComponent<Animator> ();
		if (GameManager.GetCapsuleBinItem ().x == 0) {
			gameObject.SetActive (false);
			return;
		}
		id = (int)GameManager.GetCapsuleBinItem ().x;
		num = (int)GameManager.GetCapsuleBinItem ().y;
		
	}
	
	// Update is called once per frame
	void Update () {
		if (enter&&player.GetComponent<Move>().AKey()) {
			anima.SetBool ("开仓动画",true);
		}
		if (anima.GetCurrentAnimatorStateInfo (0).IsName ("胶囊开仓待机")&&ok) {
			// FindObjectsOfTypeAll also returns inactive objects, so a disabled world item can
			// serve as the template that is cloned.
			ItemOnWorld[] items = Resources.FindObjectsOfTypeAll<ItemOnWorld> ();
			for (int i = 0;i<items.Length;i++) {
				if (items [i].thisitem.id == id) {
					// For id 23, only the object with that exact name is accepted; other objects
					// carrying id 23 are skipped.
					if (id == 23 && items [i].gameObject.name != "(世界)石中剑") {

					} else {
						GameObject s = Instantiate (items [i].gameObject);
						s.transform.position = this.transform.position;
						s.transform.SetParent (this.transform.parent);
						s.GetComponent<ItemOnWorld> ().ItemNum = num;
						s.GetComponent<SpriteRenderer> ().sortingLayerName = "SE";
						ok = false;
						GameManager.SetCapsuleBinItem (0, 0);
						break;
					}
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collision){
		if (collision.tag == "Player") {
			enter = true;
		}
	}
	void OnTriggerExit2D(Collider2D collision){
		if (collision.tag == "Player") {
			enter = false;
		}
	}
}
