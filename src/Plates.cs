/*
 * Lays out a two-place table setting from RestaurantFlow, with index 0 and 1 of each sprite array
 * as the two places. Show picks the food sprite and plate-or-bowl sprite, stacks depths above the
 * table sprite, and shows food and plates with the cutlery hidden. HideFood later clears eaten
 * food and calls DoCutlery to lay down utensils. Place 1 is only treated as having eaten when
 * menuGame.likeFood is above -1, and a dessert overrides both places. Placemats are shown and
 * hidden separately.
 */
using UnityEngine;

public class Plates : MonoBehaviour {
	
	
	public RestaurantFlow restaurantFlow;

	public UISprite[] plate;
	public UISprite[] food;
	
	
	public UISprite[] knife;
	public UISprite[] fork;
	public UISprite[] chopsticks;
	public UISprite[] spoon;
	
	
	public void Show() {
		
		food[0].spriteName = restaurantFlow.foodAssetName;
		food[1].spriteName = restaurantFlow.foodAssetName;
		
		
		if (restaurantFlow.onPlate) {
			plate[0].spriteName = "Plates/plates";
			plate[1].spriteName = "Plates/plates";
		}
		else {
			plate[0].spriteName = "Plates/bowl";
			plate[1].spriteName = "Plates/bowl";
		}
		
		// Depths are relative to tableSprite, so the layering holds whatever the table's depth is:
		// placemats +1, plates +2, food and every utensil +3. For example, a table at 10 gives
		// mats 11, plates 12 and food and cutlery 13.
		restaurantFlow.placeMat[0].depth = restaurantFlow.tableSprite.depth + 1;
		restaurantFlow.placeMat[1].depth = restaurantFlow.tableSprite.depth + 1;
		
		plate[0].depth = restaurantFlow.tableSprite.depth + 2;
		plate[1].depth = restaurantFlow.tableSprite.depth + 2;
		
		food[0].depth = restaurantFlow.tableSprite.depth + 3;
		food[1].depth = restaurantFlow.tableSprite.depth + 3;
		
		knife[0].depth = restaurantFlow.tableSprite.depth + 3;
		knife[1].depth = restaurantFlow.tableSprite.depth + 3;
		
		fork[0].depth = restaurantFlow.tableSprite.depth + 3;
		fork[1].depth = restaurantFlow.tableSprite.depth + 3;
		
		chopsticks[0].depth = restaurantFlow.tableSprite.depth + 3;
		chopsticks[1].depth = restaurantFlow.tableSprite.depth + 3;
		
		spoon[0].depth = restaurantFlow.tableSprite.depth + 3;
		spoon[1].depth = restaurantFlow.tableSprite.depth + 3;
		
		// Knife sprites only get a depth in this class; their active state is never changed here.
		NGUITools.SetActive(food[0].gameObject, true);
		NGUITools.SetActive(food[1].gameObject, true);
		
		NGUITools.SetActive(plate[0].gameObject, true);
		NGUITools.SetActive(plate[1].gameObject, true);
		
		NGUITools.SetActive(fork[0].gameObject, false);
		NGUITools.SetActive(fork[1].gameObject, false);
		
		NGUITools.SetActive(chopsticks[0].gameObject, false);
		NGUITools.SetActive(chopsticks[1].gameObject, false);
		
		NGUITools.SetActive(spoon[0].gameObject, false);
		NGUITools.SetActive(spoon[1].gameObject, false);
		
		
		NGUITools.SetActive(this.gameObject, true);
	}
	
	
	public void HideFood() {
		NGUITools.SetActive(food[0].gameObject, false);
		
		// When likeFood is -1 or lower, place 1's food stays on show and place 0's plate sprite is
		// set again from onPlate, the same choice Show made.
		if (restaurantFlow.menuGame.likeFood > -1) {
			NGUITools.SetActive(food[1].gameObject, false);
			
		} else {
			if (restaurantFlow.onPlate) {
				plate[0].spriteName = "Plates/plates";
			}
			else {
				plate[0].spriteName = "Plates/bowl";
			}
		}
		
		// Dessert overrides the branch above: both places show a plate and no food, even after a
		// bowl meal.
		if (restaurantFlow.trolleyGame.ateDessert) {
			plate[0].spriteName = "Plates/plates";
			plate[1].spriteName = "Plates/plates";
			
			NGUITools.SetActive (food[0].gameObject, false);
			NGUITools.SetActive (food[1].gameObject, false);
		}
		
		
		DoCutlery();
		
	}
	
	
	public void HideAll() {
		NGUITools.SetActive(this.gameObject, false);
		
	}
	
	public void HidePlacemats() {
		NGUITools.SetActive(restaurantFlow.placeMat[0].gameObject, false);
		NGUITools.SetActive(restaurantFlow.placeMat[1].gameObject, false);
	}
	
	public void ShowPlacemats() {
		NGUITools.SetActive(restaurantFlow.placeMat[0].gameObject, true);
		NGUITools.SetActive(restaurantFlow.placeMat[1].gameObject, true);
	}
	
	void DoCutlery() {
		
		bool chopstickLevel = false;
		
		// Only venues 5 and 10 count as chopstick venues.
		switch (Top.dateVenue) {
		case 5 :
			chopstickLevel = true;
			break;
		
		case 10:
			chopstickLevel = true;
			break;
		
		default:
			chopstickLevel = false;
			break;
		}
		
		
		
		
		// The choice for each place goes in this order: a bowl meal gets a spoon whatever the
		// venue, then chopsticks at a chopstick venue, otherwise a fork.
		if (!restaurantFlow.onPlate) {
			NGUITools.SetActive(spoon[0].gameObject, true);
		}
		else if (chopstickLevel) {
			NGUITools.SetActive(chopsticks[0].gameObject, true);
		}
		else {
			NGUITools.SetActive(fork[0].gameObject, true);
		}
		
		
		
		if (restaurantFlow.menuGame.likeFood > -1) {
			if (!restaurantFlow.onPlate) {
				NGUITools.SetActive(spoon[1].gameObject, true);
			}
			else if (chopstickLevel) {
				NGUITools.SetActive(chopsticks[1].gameObject, true);
			}
			else {
				NGUITools.SetActive(fork[1].gameObject, true);
			}
		}
		
		// After dessert, place 1 ends with only a spoon, turning off a fork or chopsticks that may
		// have just been switched on. Place 0 keeps its utensil.
		if (restaurantFlow.trolleyGame.ateDessert) {
			NGUITools.SetActive(spoon[1].gameObject, true);

			NGUITools.SetActive(fork[1].gameObject, false);
			NGUITools.SetActive(chopsticks[1].gameObject, false);
		}
		
	}
	
	
	

	
}
