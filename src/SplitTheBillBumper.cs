/*
 * Plays the game's bounce sound on every 2D collision with this bumper.
 */
using UnityEngine;

public class SplitTheBillBumper : MonoBehaviour
{
	public SplitTheBillGame splitTheBill;
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		splitTheBill.PlayBounceSFX();
	}
}
