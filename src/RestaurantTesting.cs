/*
 * Builds a restaurant scene from three prefab layers, and lets the keyboard switch between fifteen
 * restaurants and dim or restore their colours. Awake initializes the data sets, generates a
 * random client and candidate, and loads restaurant 1. Update maps key releases to LoadRestaurant
 * and to the two light methods. LoadRestaurant destroys the old layers, instantiates new ones
 * under backgroundPanel, chairsPanel and foregroundPanel, and caches their UISprite components in
 * the three sprite arrays. TurnOffLights and TurnOnLights recolour those cached sprites, so they
 * act on whichever restaurant was loaded last, and both check restaurantNumber to drive the extra
 * animation of restaurant 3.
 */
using UnityEngine;

public class RestaurantTesting : MonoBehaviour
{
    public CharacterData charData;
    public ConversationData convData;
    public ProbabilityData probData;

    /// <summary>
    /// Filled by LoadRestaurant from the UISprite children of the panels and read by both light
    /// methods; they stay null until the first load.
    /// </summary>
    Component[] backgroundSprites;
    Component[] chairSprites;
    Component[] foregroundSprites;

    public UIPanel backgroundPanel;
    public UIPanel chairsPanel;
    public UIPanel foregroundPanel;

    /// <summary>
    /// Each gets a new Character in Awake, which is randomized and then built into a body by
    /// GenerateCharacter.
    /// </summary>
    public CharacterBody client;
    public CharacterBody candidate;

    /// <summary>
    /// Instances of the current restaurant's three layer prefabs, replaced on every LoadRestaurant
    /// call.
    /// </summary>
    GameObject background;
    GameObject chairs;
    GameObject foreground;

    /// <summary>
    /// Number of the last requested restaurant, 1 to 15 for a known one; the light methods compare
    /// it with 3.
    /// </summary>
    int restaurantNumber = 1;

    void Awake()
    {
        // The data sets are initialized before either character is randomized. Restaurant 1 is
        // loaded at the end, so the sprite arrays exist before any light key can be pressed.
        charData.Initialize();
        convData.Initialize();
        probData.Initialize();

        // Character is a ScriptableObject, so it is created with CreateInstance rather than new;
        // the candidate goes through the same three steps.
        client.character = ScriptableObject.CreateInstance<Character>();
        client.character.NewRandomCharacter();
        client.GenerateCharacter();

        candidate.character = ScriptableObject.CreateInstance<Character>();
        candidate.character.NewRandomCharacter();
        candidate.GenerateCharacter();

        LoadRestaurant(1);
    }

	/// <summary>
	/// GetKeyUp is true only on the frame a key is released. Digits 1 to 9 pick restaurants 1 to 9,
	/// 0 picks 10, and q, w, e, r, t pick 11 to 15; z dims the lights and x restores them. The
	/// checks are independent, so keys released in the same frame all run, in this order.
	/// </summary>
	void Update()
    {
        if (Input.GetKeyUp("1")) LoadRestaurant(1);
        if (Input.GetKeyUp("2")) LoadRestaurant(2);
        if (Input.GetKeyUp("3")) LoadRestaurant(3);
        if (Input.GetKeyUp("4")) LoadRestaurant(4);
        if (Input.GetKeyUp("5")) LoadRestaurant(5);
        if (Input.GetKeyUp("6")) LoadRestaurant(6);
        if (Input.GetKeyUp("7")) LoadRestaurant(7);
        if (Input.GetKeyUp("8")) LoadRestaurant(8);
        if (Input.GetKeyUp("9")) LoadRestaurant(9);
        if (Input.GetKeyUp("0")) LoadRestaurant(10);
        if (Input.GetKeyUp("q")) LoadRestaurant(11);
        if (Input.GetKeyUp("w")) LoadRestaurant(12);
        if (Input.GetKeyUp("e")) LoadRestaurant(13);
        if (Input.GetKeyUp("r")) LoadRestaurant(14);
        if (Input.GetKeyUp("t")) LoadRestaurant(15);

        if (Input.GetKeyUp("z")) TurnOffLights();
        if (Input.GetKeyUp("x")) TurnOnLights();
    }

    /// <summary>
    /// Replaces the three layers with the prefabs of the given restaurant. Example: number 5 loads
    /// the three prefabs in the Chinese folder, parents them to their panels, and rebuilds the
    /// sprite arrays from those panels.
    /// </summary>
    public void LoadRestaurant(int number)
    {
        restaurantNumber = number;

        // The old layers are found by the exact names set further down. DestroyImmediate is used
        // instead of Destroy because Destroy waits until the end of the frame, so
        // GetComponentsInChildren below would still find the old sprites and put them in the
        // arrays.
        if (backgroundPanel.transform.FindChild("background") != null) DestroyImmediate(backgroundPanel.transform.FindChild("background").gameObject);
        if (chairsPanel.transform.FindChild("chairs") != null) DestroyImmediate(chairsPanel.transform.FindChild("chairs").gameObject);
        if (foregroundPanel.transform.FindChild("foreground") != null) DestroyImmediate(foregroundPanel.transform.FindChild("foreground").gameObject);

        // Frees loaded assets that no longer have references, such as those of the layers just
        // destroyed.
        Resources.UnloadUnusedAssets();

        // Each case loads the background, chairs and foreground prefabs from one restaurant's
        // folder and instantiates them; Instantiate returns Object, hence the cast to GameObject.
        switch (restaurantNumber)
        {
            case 1:
                background = Instantiate(Resources.Load("RestaurantPrefabs/British/British - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/British/British - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/British/British - foreground")) as GameObject;
                break;

            case 2:
                background = Instantiate(Resources.Load("RestaurantPrefabs/French/French - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/French/French - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/French/French - foreground")) as GameObject;
                break;

            case 3:
                background = Instantiate(Resources.Load("RestaurantPrefabs/American/American - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/American/American - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/American/American - foreground")) as GameObject;
                break;

            case 4:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - foreground")) as GameObject;
                break;

            case 5:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - foreground")) as GameObject;
                break;

            case 6:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - foreground")) as GameObject;
                break;

            case 7:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - foreground")) as GameObject;
                break;

            case 8:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - foreground")) as GameObject;
                break;

            case 9:
                background = Instantiate(Resources.Load("RestaurantPrefabs/German/German - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/German/German - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/German/German - foreground")) as GameObject;
                break;

            case 10:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - foreground")) as GameObject;
                break;

            case 11:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - foreground")) as GameObject;
                break;

            case 12:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - foreground")) as GameObject;
                break;

            case 13:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Australian/Australian - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Australian/Australian - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Australian/Australian - foreground")) as GameObject;
                break;

            case 14:
                background = Instantiate(Resources.Load("RestaurantPrefabs/SouthAfrican/SouthAfrican - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/SouthAfrican/SouthAfrican - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/SouthAfrican/SouthAfrican - foreground")) as GameObject;
                break;

            case 15:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Thai/Thai - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Thai/Thai - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Thai/Thai - foreground")) as GameObject;
                break;

            // A number outside 1 to 15 only logs a warning and loads no prefabs.
            default:
                Debug.LogWarning("Error with restaurant number");
                break;
        }

        // Instantiate names the copy after the prefab with a (Clone) suffix. Resetting the name
        // lets the FindChild calls above find this layer on the next load.
        background.name = "background";
        // Setting the parent keeps the world transform, so the local scale and position are reset
        // afterwards to place the layer at the panel's origin at its own size.
        background.transform.parent = backgroundPanel.transform;
        background.transform.localScale = new Vector3(1, 1, 1);
        background.transform.localPosition = new Vector3(0, 0, 0);

        chairs.name = "chairs";
        chairs.transform.parent = chairsPanel.transform;
        chairs.transform.localScale = new Vector3(1, 1, 1);
        // Only the chairs layer is offset, 200 units down inside its panel.
        chairs.transform.localPosition = new Vector3(0, -200, 0);
        
        foreground.name = "foreground";
        foreground.transform.parent = foregroundPanel.transform;
        foreground.transform.localScale = new Vector3(1, 1, 1);
        foreground.transform.localPosition = new Vector3(0, 0, 0);
        
        Resources.UnloadUnusedAssets();

        // These search whole panels, not just the new layer objects, so any other UISprite under a
        // panel is also recoloured by the light methods.
        backgroundSprites = backgroundPanel.GetComponentsInChildren<UISprite>();
        chairSprites = chairsPanel.GetComponentsInChildren<UISprite>();
        foregroundSprites = foregroundPanel.GetComponentsInChildren<UISprite>();

        // Root motion is turned off on each Animator in the background and foreground layers, and
        // the names of those that had it on are printed with a BG or FG prefix. The chairs layer
        // is not checked.
        var anims = background.GetComponentsInChildren<Animator>();

        foreach (var anim in anims)
        {
            if(anim.applyRootMotion) {
                print("BG: " + anim.name);
            }
			
            anim.applyRootMotion = false;
        }

        anims = foreground.GetComponentsInChildren<Animator>();
        foreach (var anim in anims)
        {
            if (anim.applyRootMotion)
            {
                print("FG: " + anim.name);
            }
			
            anim.applyRootMotion = false;
        }
    }

    /// <summary>
    /// Dims the sprites cached by the last LoadRestaurant: background sprites to a dark blue-grey
    /// of 0.15, 0.15, 0.20, and chair and foreground sprites to black. For restaurant 3 it also
    /// stops the background animation through the AmericanBackgroundAnimation singleton instance.
    /// </summary>
    public void TurnOffLights()
    {
        foreach (UISprite backgroundSprite in backgroundSprites)
        {
            backgroundSprite.color = new Color(0.15f, 0.15f, 0.20f);
        }
        
        foreach (UISprite chairSprite in chairSprites)
        {
            chairSprite.color = new Color(0f, 0f, 0f);
        }
        
        foreach (UISprite foregroundSprite in foregroundSprites)
        {
            foregroundSprite.color = new Color(0f, 0f, 0f);
        }

        if (restaurantNumber == 3)
        {
            AmericanBackgroundAnimation.instance.StopAnimations();
        }
    }

    /// <summary>
    /// Reverses TurnOffLights. It sets every cached sprite back to white and, for restaurant 3,
    /// restarts the background animation.
    /// </summary>
    public void TurnOnLights()
    {
        foreach (UISprite backgroundSprite in backgroundSprites)
        {
            backgroundSprite.color = new Color(1, 1, 1);
        }

        foreach (UISprite chairSprite in chairSprites)
        {
            chairSprite.color = new Color(1, 1, 1);
        }

        foreach (UISprite foregroundSprite in foregroundSprites)
        {
            foregroundSprite.color = new Color(1, 1, 1);
        }

        if (restaurantNumber == 3)
        {
            AmericanBackgroundAnimation.instance.StartAnimations();
        }
    }
}
