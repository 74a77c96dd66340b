/*
 * Shows Next on entry. PopulateCoins grants 100 coins through Top and raises the flow button's
 * total by the same 100.
 */
using UnityEngine;
 
public class CreateScreenKittyPhone : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public KittyButton flowKittyButton;
	
	public void Populate()
	{
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);;
	}
	
	public void PopulateCoins()
	{
		Top.AddCoinsToPlayer(100);
		flowKittyButton.UpdateCoinTotal(100);
	}
}
