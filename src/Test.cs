/*
 * Populates the assigned fruit machine on Start and when the component is reset.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	public FruitMachine		fruitMachine;
	public WheelOfFortune	wheelOfFortune;
	
	private void Start()
	{
		fruitMachine.Populate();
	}
	
	private void Reset()
	{
		fruitMachine.Populate();
	}	
}
