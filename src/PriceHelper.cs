using UnityEngine;

/// <summary>
/// Coin prices of the cheats, nudges, kicks and reveals, looked up by their "#price_..." key in
/// the Scoring_Data prices sheet (column 0 the key, column 1 the price; row 0 is the header).
/// </summary>
public static class PriceHelper
{
	/// <summary>
	/// An unknown key logs an error and costs nothing.
	/// </summary>
	public static uint GetPriceFromHash(string hash)
	{
		string[][] prices = ConversationData.prices;

		for (int i = 1; i < prices.Length; i++)
		{
			if (prices[i][0] == hash)
			{
				return uint.Parse(prices[i][1]);
			}
		}

		Debug.LogError("No price for " + hash);
		return 0;
	}
}
