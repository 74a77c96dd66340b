/*
 * Test scene driver that sets the date venue from restaurantNumber and forwards button actions to
 * a waiter builder.
 */
using UnityEngine;

public class WaiterTesting : MonoBehaviour 
{
	public MakeWaiter waiter;
	
	public int restaurantNumber = 1;
	
	void Start () 
	{
		Top.dateVenue = restaurantNumber;
		GenerateWaiter();
	}

	public void GenerateWaiter()
	{
		// Set again on each call, so an inspector change applies.
		Top.dateVenue = restaurantNumber;
		waiter.NewWaiter();
		waiter.GenerateWaiter();
	}
	
	public void Note()
	{
		waiter.Note();
	}
	
	public void Bill()
	{
		waiter.Bill();
	}
	
	public void Cloche()
	{
		waiter.Cloche();
	}
	
	public void Neutral()
	{
		waiter.Neutral();
	}
}
