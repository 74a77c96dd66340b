/*
 * Holds Inspector-set references to the restaurant flow, stage label and three minigames, plus an
 * event number.
 */
using UnityEngine;

public class DateEvents : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	public UILabel stageText;
	public MenuGame menuGame;
	public GetTheBill getTheBill;
	public SpiderGame spiderGame;
	
	public int eventNumber;
	
}
