/*
 * Pairs a coin category name with its amount for the results coin stack.
 */
using UnityEngine;

public class CoinAnimationDataHelper {

	public string category;
	public int amount;
	
	public CoinAnimationDataHelper(string category, int amount) {
		this.category = category;
		this.amount = amount;
	}
}
