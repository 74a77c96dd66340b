/*
 * Swaps the restaurant scenery on the RestaurantFlow panels for a chosen venue. LoadRestaurant
 * destroys the previous background, chairs and foreground children, which it finds by name. It
 * then instantiates three prefabs and an ambience clip for the venue number and parents the
 * prefabs under the matching panels. It hands the table and placemat sprites to RestaurantFlow and
 * the clip to Top. UnloadRestaurantAtlasTextures frees the table atlas texture and the clip kept
 * from the last load, so LoadRestaurant must have run before it.
 */
using UnityEngine;

public class RestaurantLoading : MonoBehaviour
{
	/// <summary>
	/// Supplies the three parent panels and receives tableSprite and placeMat; placeMat is written
	/// at indexes 0 and 1, so it needs at least two slots.
	/// </summary>
	public RestaurantFlow restaurantFlow;
	/// <summary>
	/// These three hold the instances made by the latest LoadRestaurant call and are only read
	/// within that call.
	/// </summary>
	GameObject background;
	GameObject chairs;
	GameObject foreground;
	/// <summary>
	/// Kept after LoadRestaurant returns so UnloadRestaurantAtlasTextures can release the same
	/// clip.
	/// </summary>
	AudioClip backgroundMusic;


	/// <summary>
	/// restaurantNumber 1 to 15 picks a venue folder and clip. Any other value logs a warning, sets
	/// Top.dateVenue to 1 and loads the same assets as case 1. The clip is assigned to
	/// Top.musicAudiosource without Play being called here.
	/// </summary>
	public void LoadRestaurant(int restaurantNumber)
	{

		//Unload Textures before loading them again.
		if(restaurantFlow.backgroundPanel.transform.FindChild("background") != null)
		{
			// DestroyImmediate removes the old object at once rather than at the end of the frame.
			// That way it no longer references its textures when UnloadUnusedAssets runs below,
			// and it is no longer found by name.
			DestroyImmediate(restaurantFlow.backgroundPanel.transform.FindChild("background").gameObject);
		}
		
		if (restaurantFlow.chairPanel.transform.FindChild("chairs") != null) 
		{
			DestroyImmediate(restaurantFlow.chairPanel.transform.FindChild("chairs").gameObject);
		}
		
		if(restaurantFlow.foregroundPanel.transform.FindChild("foreground") != null)
		{
			DestroyImmediate(restaurantFlow.foregroundPanel.transform.FindChild("foreground").gameObject);
		}
		
		// With the old instances gone, their textures and clips are unreferenced, so this call can
		// release them before the next venue's assets are loaded.
		Resources.UnloadUnusedAssets();
		
		// Every case loads the same three prefab names from a per-venue folder plus one ambience
		// clip; for example, 4 loads from RestaurantPrefabs/Italian. Each path must match an asset
		// under a Resources folder, because the code below uses all three instances without a null
		// check.
		switch (restaurantNumber) 
		{
		case 1:
			background = Instantiate(Resources.Load("RestaurantPrefabs/British/British - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/British/British - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/British/British - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_english") as AudioClip;
			
			break;
			
		case 2:
			background = Instantiate(Resources.Load("RestaurantPrefabs/French/French - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/French/French - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/French/French - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_french") as AudioClip;
			
			break;
			
		case 3:
			background = Instantiate(Resources.Load("RestaurantPrefabs/American/American - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/American/American - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/American/American - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_american") as AudioClip;
			
			break;
			
		case 4:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_italian") as AudioClip;
			
			break;
			
		case 5:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_chinese") as AudioClip;
			
			break;
			
		case 6:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_jamaican") as AudioClip;
			
			break;
			
		case 7:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_spanish") as AudioClip;
			
			break;
			
		case 8:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_indian") as AudioClip;
			
			break;
		
		case 9:
			background = Instantiate(Resources.Load("RestaurantPrefabs/German/German - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/German/German - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/German/German - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_german") as AudioClip;
			
			break;
			
		case 10:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_japanese") as AudioClip;
			
			break;
			
		case 11:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_greek") as AudioClip;
			
			break;
			
		case 12:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_swedish") as AudioClip;
			
			break;
			
		case 13:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Australian/Australian - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Australian/Australian - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Australian/Australian - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_australian") as AudioClip;
			
			break;

		case 14:
			background = Instantiate(Resources.Load("RestaurantPrefabs/SouthAfrican/SouthAfrican - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/SouthAfrican/SouthAfrican - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/SouthAfrican/SouthAfrican - foreground")) as GameObject;
			
			// The clip name here does not follow the folder name, so it must be kept exactly as
			// written.
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_safrican") as AudioClip;
			
			break;

		case 15:
			background = Instantiate(Resources.Load("RestaurantPrefabs/Thai/Thai - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/Thai/Thai - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/Thai/Thai - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_thai") as AudioClip;
			
			break;

			
		// Top.dateVenue is set to 1 so the shared venue value matches the case 1 scenery that this
		// branch loads.
		default:
			
			Debug.LogWarning("Error with restaurant number: " + restaurantNumber);

			Top.dateVenue = 1;

			background = Instantiate(Resources.Load("RestaurantPrefabs/British/British - background")) as GameObject;
			chairs = Instantiate(Resources.Load("RestaurantPrefabs/British/British - chairs")) as GameObject;
			foreground = Instantiate(Resources.Load("RestaurantPrefabs/British/British - foreground")) as GameObject;
			
			backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_english") as AudioClip;

			break;
		}

		//Background Panel
		background.name = "background";
		// The names set just above are the exact names the next LoadRestaurant call searches for
		// when it destroys the old scenery. Setting transform.parent keeps the world transform, so
		// scale and local position are reset afterwards to place the prefab at the panel origin at
		// scale 1.
		background.transform.parent = restaurantFlow.backgroundPanel.transform;
		background.transform.localScale = new Vector3(1,1,1);
		background.transform.localPosition = new Vector3(0,0,0);

		//Chairs
		chairs.name = "chairs";
		chairs.transform.parent = restaurantFlow.chairPanel.transform;
		chairs.transform.localScale = new Vector3(1,1,1);
		// Chairs sit 200 units below the chairPanel origin in its local space, unlike the other
		// two layers, which sit at the origin.
		chairs.transform.localPosition = new Vector3(0,-200,0);

		//Foreground
		foreground.name = "foreground";
		foreground.transform.parent = restaurantFlow.foregroundPanel.transform;
		foreground.transform.localScale = new Vector3(1,1,1);
		foreground.transform.localPosition = new Vector3(0,0,0);

		//Add Table and Placemat Sprites to restaurantFlow so they can be changed depending on difficulty.
		if(foreground.transform.FindChild("Table") != null)
		{
			// Table and placemats are looked up only as direct children of the foreground
			// instance, by exact name. If one is missing, a warning is logged and restaurantFlow
			// keeps whatever reference it held before.
			restaurantFlow.tableSprite = foreground.transform.FindChild("Table").GetComponent<UISprite>();
		}
		else
		{
			Debug.LogWarning("Can't find Table");
		}
		
		if(foreground.transform.FindChild("Placemat Left") != null)
		{
			// Index 0 is the left placemat and index 1 the right one.
			restaurantFlow.placeMat[0] = foreground.transform.FindChild("Placemat Left").GetComponent<UISprite>();
		}
		else
		{
			Debug.LogWarning("Can't find Left Placemat");
		}
		
		if(foreground.transform.FindChild("Placemat Right") != null)
		{
			restaurantFlow.placeMat[1] = foreground.transform.FindChild("Placemat Right").GetComponent<UISprite>();
		}
		else
		{
			Debug.LogWarning("Can't find Right Placemat");
		}

		//Update background music
		Top.musicAudiosource.clip = backgroundMusic;
		
		//To reduce memory all unused assets are removed from memory.
		Resources.UnloadUnusedAssets();
		
		//Tell animators not to apply root motion.
		Animator[] animators = background.GetComponentsInChildren<Animator>();
		// Root motion is switched off for the Animators returned by GetComponentsInChildren, which
		// by default skips inactive objects. Animations therefore cannot move the scenery away
		// from the positions set above. Only background and foreground are covered; the chairs
		// instance is not searched.
		foreach(Animator animator in animators)
		{
			animator.applyRootMotion = false;
		}
		
		animators = foreground.GetComponentsInChildren<Animator>();
		foreach(Animator animator in animators)
		{
			animator.applyRootMotion = false;
		}

	}//Load Restaurant End

	/// <summary>
	/// Depends on a prior LoadRestaurant, since it reads tableSprite and backgroundMusic as that
	/// call left them.
	/// </summary>
	public void UnloadRestaurantAtlasTextures()
	{
		//Destroy the items from memory that were loaded into the scene earlier when the scene is no longer needed.
		//This is being used to off load textures like tables that would change depending on difficulty.
		Resources.UnloadAsset(restaurantFlow.tableSprite.atlas.texture);
		// The clip is released explicitly, as is the table's atlas texture above, because both may
		// still be referenced elsewhere and would not be freed by UnloadUnusedAssets alone.
		Resources.UnloadAsset(backgroundMusic);
		Resources.UnloadUnusedAssets();
	}

}
