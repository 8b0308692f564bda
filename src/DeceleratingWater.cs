/*
 * Lowers the player's Move speed by speed while they are in this water and adds it back on exit.
 * The deceleratingWater flag stops the subtraction from repeating on every stay frame and from
 * stacking across overlapping water.
 */
using UnityEngine;

public class DeceleratingWater : MonoBehaviour {

	public float speed;

	private void OnTriggerStay2D(Collider2D collision)
	{
		if (collision.name == "Player"&&collision.GetComponent<Move>().deceleratingWater == false)
		{
			collision.GetComponent<Move>().Speed -= speed;
			collision.GetComponent<Move>().deceleratingWater = true;
		}
	}
	private void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.name == "Player"&&collision.GetComponent<Move>().deceleratingWater == true)
		{
			collision.GetComponent<Move>().Speed += speed;
			collision.GetComponent<Move>().deceleratingWater = false;
		}
	}
}
