/*
 * Builds a layered 2D avatar from the index choices stored on `character`. Each index selects a
 * row in a `CharacterData` table that supplies sprite names, descriptive strings and
 * slash-separated colour values, which are applied to NGUI sprites and textures.
 * `GenerateCharacter` runs the build steps in a fixed order: hair, eyes, skin, clothes, head wear.
 * It then resets the display flags, hands control to `charAnim`, and copies selected attributes
 * into `physical`. The order matters because the build steps store `defaultEyebrows`,
 * `defaultEyes` and `defaultMouth`, and the `Default*` methods reuse these names later. `Naked`,
 * `HeadOnly` and `StaticEyes` change an already built body only by toggling game objects and
 * sprite names.
 */
using UnityEngine;
using System;

public class CharacterBody : MonoBehaviour {

	/// <summary>
	/// Supplies every table index read below; `genderNumber` 0 picks the male tables, and any other
	/// value picks the female tables, except in `Naked`, which tests for 1.
	/// </summary>
	public Character character;
	/// <summary>
	/// Receives `noOfMouth`, `noOfEyebrows` and `currentEyes` from the `Default*` methods, and is
	/// told to populate only after all sprites are built.
	/// </summary>
	public CharAnim charAnim;

	private WWW url;
	
	// Clothes Atlases
	public UIAtlas maleClothesAtlas;
	/// <summary>
	/// `MakeClothes` assigns one of these atlases to each clothes slot by gender, and `Naked`
	/// relies on that atlas already being on `clothes[0]`.
	/// </summary>
	public UIAtlas femaleClothesAtlas;
	
	// Sprite Arrays
	public UISprite[] skin;
	/// <summary>
	/// Slot layout as used below: skin 0 body, 1 face, 2 nose, 3 mouth; hair 0 back, 1 front, 2
	/// eyebrows.
	/// </summary>
	public UISprite[] hair;
	/// <summary>
	/// Slot 0 takes the eye texture loaded from Resources path "eyes/&lt;name&gt;", and slots 1 and
	/// 2 are the pupils, whose `_AlphaTex` is "eyes/&lt;name&gt;_mask".
	/// </summary>
	public UITexture[] eyes;
	/// <summary>
	/// Only slot 0 is set by `MakeHair`, but every entry is tinted with the hair colour.
	/// </summary>
	public UISprite[] facialHair;
	public UISprite[] makeup;
	/// <summary>
	/// Slots are 0 inner layer, 1 outer layer and 2 body accessory; their depths are placed
	/// relative to `skin[0]`.
	/// </summary>
	public UISprite[] clothes;
	/// <summary>
	/// Slots are 0 glasses, 1 hair accessory and 2 earring.
	/// </summary>
	public UISprite[] headWear;
	/// <summary>
	/// Slot 0 receives the `defaultEyes` sprite name, and slots 1 and 2 receive the pupil colour in
	/// `StaticEyes`.
	/// </summary>
	public UISprite[] staticEyes;
	
	// For Animation
	public string defaultEyes;
	/// <summary>
	/// Filled during generation and reused by the `Default*` methods, which append "_01" to build
	/// the shown sprite name.
	/// </summary>
	public string defaultEyebrows;
	public string defaultMouth;
	
	// Clothes Status
	public bool naked;
	/// <summary>
	/// `GenerateCharacter` clears all three flags, and `Naked` and `HeadOnly` set their own;
	/// `mannequin` is only ever cleared here.
	/// </summary>
	public bool headOnly;
	public bool mannequin;
	/// <summary>
	/// Per-instance copies of the pupil materials, so setting `_AlphaTex` on one body never changes
	/// the shared material used by other bodies.
	/// </summary>
	private Material pupilMaterialL;
	private Material pupilMaterialR;
	
	// Attributes
	// Hair
	public string hairColour;
	/// <summary>
	/// The hair attributes are copied from the chosen colour row (columns 0, 2, 3) and hairstyle
	/// row (columns 3, 4); only `hairColour` and `hairLength` go into `physical`.
	/// </summary>
	public string hairShade;
	public string hairDied;
	public string hairStyle;
	public string hairLength;
	
	// Eyes
	public string eyeColour;
	/// <summary>
	/// Taken from columns 0 and 2 of the chosen `colour_eyes` row.
	/// </summary>
	public string eyeShade;
	
	// Makeup
	public string makeupPresent;
	/// <summary>
	/// Set only for a non-zero `genderNumber`, from `make_up` columns 4 and 0.
	/// </summary>
	public string makeupStyle;
	
	// Facial Hair
	public string facialHairPresent;
	/// <summary>
	/// Set only when `genderNumber` is 0, from `facial_hair` columns 4, 5 and 2.
	/// </summary>
	public string facialHairTidyness;
	public string facialHairStyle;
	
	// Clothing
	public string clothesStyle;
	/// <summary>
	/// `clothesStyle` comes from column 4 of the inner-clothing row, while `clothesStereotype` is
	/// copied straight from the character.
	/// </summary>
	public string clothesStereotype;
	
	// Pass these into Artefact
	public string[] physical;
	/// <summary>
	/// Set true only once `GenerateCharacter` reaches its end.
	/// </summary>
	public bool generated;
	
	/// <summary>
	/// The `Make*` steps must finish before `Populate` and `DefaultExpression` run, because those
	/// steps set the sprites and default names that the animation reads; every `Make*` step
	/// dereferences table rows and slots directly, so an index out of range throws and leaves the
	/// body half built.
	/// </summary>
	public void GenerateCharacter()
	{
		// Prevents Character from allowing double body
		character.isUsedInBody = true;
		
		// Makes Hair
		MakeHair();
		
		// Eyes
		MakeEyes();
		
		// Skin (This also includes makeup, since it is on the same sprite)
		MakeSkin();
		
		// Clothes
		MakeClothes();
		
		// Head Wear
		MakeHeadWear();
		
		// Character Status
		naked = false;
		// These are reset after building because a fresh build reactivates the clothes, skin and
		// eyes that the display modes hide.
		headOnly = false;
		mannequin = false;
		
		// Animation Setup
		charAnim.Populate();
		// Runs after `Populate`, so the counters and `currentEyes` written here are the last
		// values `charAnim` receives in this call.
		DefaultExpression();
		
		// Generation Status
		generated = true;
		
		// Setup Physical
		physical = new string[7];
		// Seven fixed slots: 0 hair length, 1 hair colour, 2 eye colour, 3 stereotype, 4 clothes
		// style, and 5 and 6 as chosen below.
		physical[0] = hairLength;
		physical[1] = hairColour;
		physical[2] = eyeColour;
		physical[3] = clothesStereotype;
		physical[4] = clothesStyle;
		
		// Slots 5 and 6 hold facial hair presence and style for `genderNumber` 0, or makeup
		// presence and style otherwise; in each case these are the fields this same build filled.
		if (character.genderNumber == 0) physical[5] = facialHairPresent;
		else physical[5] = makeupPresent;
		
		if (character.genderNumber == 0) physical[6] = facialHairStyle;
		else physical[6] = makeupStyle;

		// Size of Top
		if (Top.bigHead)  skin[1].transform.parent.parent.parent.localScale = new Vector3(1.25f, 1.25f, 1);
		else skin[1].transform.parent.parent.parent.localScale = new Vector3(1f, 1f, 1);
	}
	
	// This is so Top (and potentially other components in the future) can treat Avatar like a 2d character
	public void StaticEyes()
	{
		// Both static pupils copy `eyes[1]`'s colour; this matches the right pupil too, because
		// `MakeEyes` tints both pupils identically.
		staticEyes[0].spriteName = defaultEyes;
		staticEyes[1].color = eyes[1].color;
		staticEyes[2].color = eyes[1].color;
		
		NGUITools.SetActive(staticEyes[0].gameObject, true);
		NGUITools.SetActive(staticEyes[1].gameObject, true);
		NGUITools.SetActive(staticEyes[2].gameObject, true);
		
		// Blinking is stopped before the animated eye objects are hidden below.
		charAnim.DontBlink();
		
		NGUITools.SetActive(eyes[0].gameObject, false);
		NGUITools.SetActive(eyes[1].gameObject, false);
		NGUITools.SetActive(eyes[2].gameObject, false);
	}
	
	public void Naked()
	{
		// The female branch hides all clothes, then shows only `clothes[0]` with a fixed inner
		// sprite from whatever atlas `MakeClothes` left on it; the other branch shows no base
		// layer at all.
		if (character.genderNumber == 1)
		{
			foreach (UISprite sprite in headWear) NGUITools.SetActive(sprite.gameObject, false);
			foreach (UISprite sprite in clothes) NGUITools.SetActive(sprite.gameObject, false);
			
			clothes[0].spriteName = "clothing_inner_female28";
			
			NGUITools.SetActive(clothes[0].gameObject, true);
			
			// An index of -1 means no accessory; an accessory whose layer type (column 2) is
			// "skin" stays visible, using the depth just above the body that `MakeClothes` gave
			// it.
			if (character.accessories_body != -1 && CharacterData.accessories_body_female[character.accessories_body][2] == "skin") NGUITools.SetActive(clothes[2].gameObject, true);
		}
		else
		{
			foreach (UISprite sprite in headWear) NGUITools.SetActive(sprite.gameObject, false);
			foreach (UISprite sprite in clothes) NGUITools.SetActive(sprite.gameObject, false);
			
			if (character.accessories_body != -1 && CharacterData.accessories_body_male[character.accessories_body][2] == "skin") NGUITools.SetActive(clothes[2].gameObject, true);
		}
		
		naked = true;
	}
	
	public void HeadOnly()
	{
		// Hides every clothes slot and the body sprite, but leaves the face, hair, eyes and head
		// wear active.
		foreach (UISprite sprite in clothes) NGUITools.SetActive(sprite.gameObject, false);
		
		NGUITools.SetActive(skin[0].gameObject, false);
		
		headOnly = true;
	}
	
	public void DefaultExpression()
	{
		DefaultMouth();
		DefaultEyes();
		DefaultEyebrows();
	}
	
	public void DefaultMouth()
	{
		// Needs `defaultMouth`, which `MakeSkin` stores; the counter is reset to 1 to match the
		// "_01" sprite.
		skin[3].spriteName =  defaultMouth + "_01";
		charAnim.noOfMouth = 1;
	}
	
	public void DefaultEyes()
	{
		// Reloads the textures by name and re-enables the three animated eye objects hidden by
		// `StaticEyes`; it does not turn the `staticEyes` sprites off.
		eyes[0].mainTexture = Resources.Load("eyes/" + defaultEyes) as Texture;
		eyes[1].material.SetTexture("_AlphaTex", Resources.Load("eyes/" + defaultEyes + "_mask") as Texture);
		eyes[2].material.SetTexture("_AlphaTex", Resources.Load("eyes/" + defaultEyes + "_mask") as Texture);
		
		charAnim.currentEyes = defaultEyes;
		
		NGUITools.SetActive(eyes[1].gameObject, true);
		NGUITools.SetActive(eyes[2].gameObject, true);
		NGUITools.SetActive(eyes[0].gameObject, true);
	}
	
	public void DefaultEyebrows()
	{
		// Reads the eyebrow name from the table again instead of from `defaultEyebrows`; both come
		// from the same row and column.
		hair[2].spriteName = CharacterData.eyebrows[character.eyebrows][1] +  "_01";
		charAnim.noOfEyebrows = 1;
	}
	
	private void MakeSkin()
	{
		// In Inspector:
		// Setting Up Skin
		// Face
		skin[1].spriteName = CharacterData.faces[character.face][1];
		// Each skin slot is switched on explicitly, since `HeadOnly` may have disabled the body on
		// an earlier build.
		NGUITools.SetActive(skin[1].gameObject, true);
		
		// Body/Skin
		skin[0].spriteName = CharacterData.body[character.body][1];
		NGUITools.SetActive(skin[0].gameObject, true);
		
		// Nose
		skin[2].spriteName = CharacterData.noses[character.nose][1];
		NGUITools.SetActive(skin[2].gameObject, true);
		
		// Mouth (including lip colour)
		defaultMouth = CharacterData.mouths[character.mouth][1];
		skin[3].spriteName = defaultMouth + "_01";
		NGUITools.SetActive(skin[3].gameObject, true);
		
		int chosenColour = character.colour_skin;
		// Colour strings are split on '/'; each parsed component is divided by 255 to map 0–255
		// into Unity's 0–1 range, so 128 becomes about 0.502.
		string[] loadColour = CharacterData.colour_skin[chosenColour][1].Split("/"[0]);
		
		float r = ToolBox.ParseFloat(loadColour[0]) / 255f;
		float g = ToolBox.ParseFloat(loadColour[1]) / 255f;
		float b = ToolBox.ParseFloat(loadColour[2])  / 255f;
		
		// All four skin slots, mouth included, get the skin tint with alpha 1; for a non-zero
		// `genderNumber`, the lip colour set further down then overrides the mouth.
		foreach (UISprite sprite in skin) sprite.color = new Color(r, g, b);
		
		if (character.genderNumber == 0)
		{
			// For `genderNumber` 0, both makeup overlays are hidden, and the mouth keeps the skin
			// tint.
			NGUITools.SetActive(makeup[0].gameObject, false);
			NGUITools.SetActive(makeup[1].gameObject, false);
		}
		else
		{
			string colBlusher;
			string colLips;
			
			// Colours and Sprites
			string makeupEyeShadow = CharacterData.make_up[character.make_up][2];
			
			// `make_up` columns as read here: 0 style, 1 blusher colour, 2 eye shadow colour, 3
			// lip colour, 4 presence.
			colBlusher = CharacterData.make_up[character.make_up][1];
			colLips = CharacterData.make_up[character.make_up][3];
			
			// Concateonating Attributes
			makeupPresent = CharacterData.make_up[character.make_up][4];
			makeupStyle = CharacterData.make_up[character.make_up][0];
			
			// Setup Eye Shadow
			if(makeupEyeShadow == "null")
			{
				// The literal string "null" marks an absent layer; the colour is also cleared to
				// fully transparent.
				NGUITools.SetActive(makeup[0].gameObject,false);
				makeup[0].color = new Color(0,0,0,0);
			}
			else
			{	
				// Makeup colours carry a fourth alpha component; for example "0/0/0/128" gives
				// black at about half opacity.
				string[] loadColourMakeUp = makeupEyeShadow.Split("/"[0]);
				
				float rMU = ToolBox.ParseFloat(loadColourMakeUp[0]) / 255f;
				float gMU = ToolBox.ParseFloat(loadColourMakeUp[1]) / 255f;
				float bMU = ToolBox.ParseFloat(loadColourMakeUp[2])  / 255f;
				float aMU = ToolBox.ParseFloat(loadColourMakeUp[3]) / 255f;
				
				makeup[0].color = new Color(rMU, gMU, bMU, aMU);
				NGUITools.SetActive(makeup[0].gameObject,true);
			}
			
			// Setup Blusher
			if(colBlusher == "null")
			{
				NGUITools.SetActive(makeup[1].gameObject,false);
				makeup[1].color = new Color(0,0,0,0);
			}
			else
			{
				string[] loadColourBlusher = colBlusher.Split("/"[0]);
				
				float rb = ToolBox.ParseFloat(loadColourBlusher[0]) / 255f;
				float gb = ToolBox.ParseFloat(loadColourBlusher[1]) / 255f;
				float bb = ToolBox.ParseFloat(loadColourBlusher[2])  / 255f;
				float ab = ToolBox.ParseFloat(loadColourBlusher[3]) / 255f;
				
				makeup[1].color = new Color(rb, gb, bb, ab);
				NGUITools.SetActive(makeup[1].gameObject,true);
			}
			
			// Setup Lipstick
			if(colLips == "null")
			{
				// Without lipstick, the lips use the `colour_lips` row chosen by the skin colour
				// index, which keeps the same numbering as `colour_skin`, at full opacity.
				string[] loadColourLips = CharacterData.colour_lips[character.colour_skin][1].Split("/"[0]);
				
				float rl = ToolBox.ParseFloat(loadColourLips[0]) / 255f;
				float gl = ToolBox.ParseFloat(loadColourLips[1]) / 255f;
				float bl = ToolBox.ParseFloat(loadColourLips[2])  / 255f;
				float al = 1f;
				
				skin[3].color = new Color(rl, gl, bl, al);
			}
			else
			{
				// A lipstick value must have four components, since index 3 is read as alpha.
				string[] loadColourLips = colLips.Split("/"[0]);
				
				float rl = ToolBox.ParseFloat(loadColourLips[0]) / 255f;
				float gl = ToolBox.ParseFloat(loadColourLips[1]) / 255f;
				float bl = ToolBox.ParseFloat(loadColourLips[2])  / 255f;
				float al = ToolBox.ParseFloat(loadColourLips[3]) / 255f;
				
				skin[3].color = new Color(rl, gl, bl, al);	
			}
		}
	}
	
	private void MakeHair()
	{
		// In Inspector:
		// Setting Up Hair
		// Eyebrows
		defaultEyebrows = CharacterData.eyebrows[character.eyebrows][1];
		// Eyebrows are set for both genders, before the gender branch.
		hair[2].spriteName = defaultEyebrows + "_01";
		NGUITools.SetActive(hair[2].gameObject, true);
		
		// Readies Strings
		string hairBackString; 
		string hairFrontString; 
		
		// Hair Back
		if(character.genderNumber == 0)
		{
			// Hairstyle columns as read: 1 back sprite, 2 front sprite, 3 style, 4 length.
			hairStyle = CharacterData.hairstyles_male[character.hairstyle][3];
			hairLength = CharacterData.hairstyles_male[character.hairstyle][4];
			
			// Facial Hair
			facialHairStyle = CharacterData.facial_hair[character.facial_hair][2];
			facialHairPresent = CharacterData.facial_hair[character.facial_hair][4];
			facialHairTidyness = CharacterData.facial_hair[character.facial_hair][5];
			
			hairBackString = CharacterData.hairstyles_male[character.hairstyle][1];
			hairFrontString = CharacterData.hairstyles_male[character.hairstyle][2];
			
			// Column 1 of the facial hair row is the sprite name, and "null" hides the slot.
			string facialHairSpriteName = CharacterData.facial_hair[character.facial_hair][1];
			
			if(facialHairSpriteName == "null") NGUITools.SetActive(facialHair[0].gameObject,false);
			else
			{
				facialHair[0].spriteName = facialHairSpriteName;
				NGUITools.SetActive(facialHair[0].gameObject,true);
			}
		}
		else
		{	
			hairStyle = CharacterData.hairstyles_female[character.hairstyle][3];
			hairLength = CharacterData.hairstyles_female[character.hairstyle][4];
			
			hairBackString = CharacterData.hairstyles_female[character.hairstyle][1];
			hairFrontString = CharacterData.hairstyles_female[character.hairstyle][2];
			
			// Facial hair is always hidden for a non-zero `genderNumber`, and its attribute fields
			// are left untouched.
			NGUITools.SetActive(facialHair[0].gameObject,false);
		}
		
		// Setting Hair Back
		if(hairBackString == "null")NGUITools.SetActive(hair[0].gameObject,false);
		else
		{				
			// Back and front are independent, so a style may use either layer, both or neither.
			hair[0].spriteName = hairBackString;
			NGUITools.SetActive(hair[0].gameObject,true);
		}
		
		// Setting Hair Front
		if(hairFrontString == "null")NGUITools.SetActive(hair[1].gameObject,false);
		else
		{
			hair[1].spriteName = hairFrontString;
			NGUITools.SetActive(hair[1].gameObject,true);
		}
		
		// Setting Up Hair Colour
		string[] loadColour;
		
		if(character.genderNumber == 0)
		{
			// Hair colour columns: 0 colour name, 1 RGB string, 2 shade, 3 dyed value.
			loadColour = CharacterData.colour_hair_male[character.colour_hair][1].Split("/"[0]);
			hairColour = CharacterData.colour_hair_male[character.colour_hair][0];
			hairShade = CharacterData.colour_hair_male[character.colour_hair][2];
			hairDied = CharacterData.colour_hair_male[character.colour_hair][3];
		}
		else
		{
			loadColour = CharacterData.colour_hair_female[character.colour_hair][1].Split("/"[0]);
			hairColour = CharacterData.colour_hair_female[character.colour_hair][0];
			hairShade = CharacterData.colour_hair_female[character.colour_hair][2];
			hairDied = CharacterData.colour_hair_female[character.colour_hair][3];
		}
		
		float r = ToolBox.ParseFloat(loadColour[0]) / 255f;
		float g = ToolBox.ParseFloat(loadColour[1]) / 255f;
		float b = ToolBox.ParseFloat(loadColour[2])  / 255f;
			
		// Every hair slot, eyebrows included, and every facial hair slot share one tint with alpha
		// 1.
		foreach (UISprite sprite in hair) sprite.color = new Color(r, g, b);
		foreach (UISprite sprite in facialHair) sprite.color = new Color(r, g, b);
	}
	
	private void MakeEyes()
	{
		// Settin up eyes
		defaultEyes = CharacterData.eyes[character.eyes][1];
		// Only the base eye texture is set here; the pupils get their mask once their materials
		// have been copied.
		eyes[0].mainTexture = Resources.Load("eyes/" + defaultEyes) as Texture;
		
		// So each blink cycle you don't get monochromatic-ing going on.
		pupilMaterialL = new Material(eyes[1].material);
		pupilMaterialR = new Material(eyes[2].material);
		
		eyes[1].material = pupilMaterialL;
		eyes[2].material = pupilMaterialR;
		
		eyes[1].material.SetTexture("_AlphaTex", Resources.Load("eyes/" + defaultEyes + "_mask") as Texture);
		eyes[2].material.SetTexture("_AlphaTex", Resources.Load("eyes/" + defaultEyes + "_mask") as Texture);
		
		// Setting Up Colour
		string[] loadColour = CharacterData.colour_eyes[character.colour_eyes][1].Split("/"[0]);
		// The eye colour tints both pupils' `UITexture` colour rather than the material.
		eyeColour = CharacterData.colour_eyes[character.colour_eyes][0];
		eyeShade = CharacterData.colour_eyes[character.colour_eyes][2];
		
		float r = ToolBox.ParseFloat(loadColour[0]) / 255f;
		float g = ToolBox.ParseFloat(loadColour[1]) / 255f;
		float b = ToolBox.ParseFloat(loadColour[2])  / 255f;
		
		eyes[1].color = new Color(r, g, b);
		eyes[2].color = new Color(r, g, b);
	}
	
	private void MakeClothes()
	{
		// The male and female branches differ only in the tables and the atlas they use.
		if (character.genderNumber == 0)
		{
			// Base Atlas Setup
			clothes[0].atlas = maleClothesAtlas;
			
			// Inner Layer
			// Gets the sprite name
			clothes[0].spriteName = CharacterData.clothing_inner_male[character.clothing_inner][1];
			
			// Stereotypes
			clothesStyle = CharacterData.clothing_inner_male[character.clothing_inner][4];
			// The stereotype comes from the character, not from a clothing table.
			clothesStereotype = character.stereotypeText;
			
			// Colour
			string col1 = CharacterData.colour_clothes_male[character.colour_clothes_inner][1];
			
			// Clothing colours use only three components, so these layers are always opaque.
			string[] loadCol1 = col1.Split("/"[0]);
			float r1 = ToolBox.ParseFloat(loadCol1[0])  / 255f;
			float g1 = ToolBox.ParseFloat(loadCol1[1])/ 255f;
			float b1 = ToolBox.ParseFloat(loadCol1[2]) / 255f;
			
			clothes[0].color = new Color(r1, g1, b1);
			// The inner layer has no "null" check and is always shown.
			NGUITools.SetActive(clothes[0].gameObject, true);
		
			// Outer Layer
			string spriteName2nd = CharacterData.clothing_outer_male[character.clothing_outer][1];
			
			// if the sprite is missing
			if (spriteName2nd == "null") NGUITools.SetActive(clothes[1].gameObject, false);
			else
			{
				// Assigns the Atlas
				clothes[1].atlas = maleClothesAtlas;
				
				// Gets the sprite name
				clothes[1].spriteName = spriteName2nd;
				
				// Colour
				string col2 = CharacterData.colour_clothes_male[character.colour_clothes_outer][1];
				
				string[] loadCol2 = col2.Split("/"[0]);
				float r2 = ToolBox.ParseFloat(loadCol2[0]) / 255f;
				float g2 = ToolBox.ParseFloat(loadCol2[1])/ 255f;
				float b2 = ToolBox.ParseFloat(loadCol2[2]) / 255f;
				
				clothes[1].color = new Color(r2, g2, b2);
				NGUITools.SetActive(clothes[1].gameObject, true);
			}
			
			// Outer Layer Accessory
			string spriteName3rd;
			string layerType;
			
			// Mapping -1 to the "null" sentinel lets one check cover both "no accessory" and an
			// empty sprite.
			if (character.accessories_body == -1) 
			{
				spriteName3rd = "null";
				layerType = string.Empty;
			}
			else
			{
				spriteName3rd = CharacterData.accessories_body_male[character.accessories_body][1];
				layerType =     CharacterData.accessories_body_male[character.accessories_body][2];
			}
			
			// if the sprite is missing
			if (spriteName3rd == "null") NGUITools.SetActive(clothes[2].gameObject, false);
			else
			{
				// Assigns the Atlas
				clothes[2].atlas = maleClothesAtlas;
				
				// Gets the sprite name
				clothes[2].spriteName = spriteName3rd;
				
				// Sets Depth
				if (layerType == "skin")
				{
					// The layer type decides the stacking above `skin[0]`. With body depth 10,
					// "skin" gives accessory 11, inner 12, outer 13; "inner" gives inner 11,
					// accessory 12, outer 13; any other type gives inner 11, outer 12, accessory
					// 13.
					clothes[0].depth = skin[0].depth + 2;
					clothes[1].depth = skin[0].depth + 3;
					clothes[2].depth = skin[0].depth + 1;
				}
				else if (layerType == "inner")
				{
					clothes[0].depth = skin[0].depth + 1;
					clothes[1].depth = skin[0].depth + 3;
					clothes[2].depth = skin[0].depth + 2;
				}
				else
				{
					clothes[0].depth = skin[0].depth + 1;
					clothes[1].depth = skin[0].depth + 2;
					clothes[2].depth = skin[0].depth + 3;	
				}
				
				// Colour
				string col3 = CharacterData.colour_clothes_male[character.colour_clothes_accessory][1];
				
				string[] loadCol3 = col3.Split("/"[0]);
				float r3 = ToolBox.ParseFloat(loadCol3[0]) / 255f;
				float g3 = ToolBox.ParseFloat(loadCol3[1])/ 255f;
				float b3 = ToolBox.ParseFloat(loadCol3[2]) / 255f;
				
				clothes[2].color = new Color(r3, g3, b3);
				NGUITools.SetActive(clothes[2].gameObject, true);
			}
		}
		else
		{
			// Base Atlas Setup
			clothes[0].atlas = femaleClothesAtlas;
			
			// Inner Layer
			// Gets the sprite name
			clothes[0].spriteName = CharacterData.clothing_inner_female[character.clothing_inner][1];
			
			// Stereotypes
			clothesStyle = CharacterData.clothing_inner_female[character.clothing_inner][4];
			// Mirrors the male branch above, using the female tables and atlas.
			clothesStereotype = character.stereotypeText;
			
			// Colour
			string col1 = CharacterData.colour_clothes_female[character.colour_clothes_inner][1];
			
			string[] loadCol1 = col1.Split("/"[0]);
			float r1 = ToolBox.ParseFloat(loadCol1[0]) / 255f;
			float g1 = ToolBox.ParseFloat(loadCol1[1])/ 255f;
			float b1 = ToolBox.ParseFloat(loadCol1[2]) / 255f;
			
			clothes[0].color = new Color(r1, g1, b1);
			NGUITools.SetActive(clothes[0].gameObject, true);
		
			// Outer Layer
			string spriteName2nd = CharacterData.clothing_outer_female[character.clothing_outer][1];
			
			// if the sprite is missing
			if (spriteName2nd == "null") NGUITools.SetActive(clothes[1].gameObject, false);
			else
			{
				// Assigns the Atlas
				clothes[1].atlas = femaleClothesAtlas;
				
				// Gets the sprite name
				clothes[1].spriteName = spriteName2nd;
				
				// Colour
				string col2 = CharacterData.colour_clothes_female[character.colour_clothes_outer][1];
				
				string[] loadCol2 = col2.Split("/"[0]);
				float r2 = ToolBox.ParseFloat(loadCol2[0]) / 255f;
				float g2 = ToolBox.ParseFloat(loadCol2[1])/ 255f;
				float b2 = ToolBox.ParseFloat(loadCol2[2]) / 255f;
				
				clothes[1].color = new Color(r2, g2, b2);
				NGUITools.SetActive(clothes[1].gameObject, true);
			}
			
			// Outer Layer Accessory
			string spriteName3rd;
			string layerType;
			
			if (character.accessories_body == -1) 
			{
				spriteName3rd = "null";
				layerType = string.Empty;
			}
			else
			{
				// Column 1 is the sprite name and column 2 is the layer type, which `Naked` also
				// checks for "skin".
				spriteName3rd = CharacterData.accessories_body_female[character.accessories_body][1];
				layerType =     CharacterData.accessories_body_female[character.accessories_body][2];
			}
			
			// if the sprite is missing
			if (spriteName3rd == "null") NGUITools.SetActive(clothes[2].gameObject, false);
			else
			{
				// Assigns the Atlas
				clothes[2].atlas = femaleClothesAtlas;
				
				// Gets the sprite name
				clothes[2].spriteName = spriteName3rd;
				
				// Sets Depth
				if (layerType == "skin")
				{
					// Depths are only reassigned when an accessory is shown; otherwise, whatever
					// depths the slots already had remain.
					clothes[0].depth = skin[0].depth + 2;
					clothes[1].depth = skin[0].depth + 3;
					clothes[2].depth = skin[0].depth + 1;
				}
				else if (layerType == "inner")
				{
					clothes[0].depth = skin[0].depth + 1;
					clothes[1].depth = skin[0].depth + 3;
					clothes[2].depth = skin[0].depth + 2;
				}
				else
				{
					clothes[0].depth = skin[0].depth + 1;
					clothes[1].depth = skin[0].depth + 2;
					clothes[2].depth = skin[0].depth + 3;	
				}
				
				// Colour
				string col3 = CharacterData.colour_clothes_female[character.colour_clothes_accessory][1];
				
				string[] loadCol3 = col3.Split("/"[0]);
				float r3 = ToolBox.ParseFloat(loadCol3[0]) / 255f;
				float g3 = ToolBox.ParseFloat(loadCol3[1])/ 255f;
				float b3 = ToolBox.ParseFloat(loadCol3[2]) / 255f;
				
				clothes[2].color = new Color(r3, g3, b3);
				NGUITools.SetActive(clothes[2].gameObject, true);
			}
		}
	}

	private void MakeHeadWear()
	{
		// Each slot is hidden when its table row names the sprite "null"; only the hair accessory
		// also accepts -1 as "none".
		if (character.genderNumber == 0)
		{
			string spriteNameGlasses =  CharacterData.glasses_male[character.glasses][1];
			
			// Glasses
			if (spriteNameGlasses == "null") NGUITools.SetActive(headWear[0].gameObject, false);
			else
			{
				headWear[0].spriteName = spriteNameGlasses;
				
				// Head wear colours are looked up in the clothes colour table, with three
				// components and alpha 1.
				string colGlasses = CharacterData.colour_clothes_male[character.colour_glasses][1];
					
				string[] loadColGlasses = colGlasses.Split("/"[0]);
				float rG = ToolBox.ParseFloat(loadColGlasses[0]) / 255f;
				float gG = ToolBox.ParseFloat(loadColGlasses[1])/ 255f;
				float bG = ToolBox.ParseFloat(loadColGlasses[2]) / 255f;
			
				headWear[0].color = new Color(rG, gG, bG);
				NGUITools.SetActive(headWear[0].gameObject, true);
			}
		
			string spriteNameHairAccessory;
			
			// -1 becomes the "null" sentinel, so the single check below hides the slot.
			if(character.accessories_hair == -1) spriteNameHairAccessory = "null";
			else spriteNameHairAccessory = CharacterData.accessories_hair_male[character.accessories_hair][1];
			
			// Hair Accessory
			if (spriteNameHairAccessory == "null") NGUITools.SetActive(headWear[1].gameObject, false);
			else
			{
				headWear[1].spriteName = spriteNameHairAccessory;
				
				string colHairAccessory = CharacterData.colour_clothes_male[character.colour_hair_accessory][1];
					
				string[] loadColHairAccessory = colHairAccessory.Split("/"[0]);
				float rHA = ToolBox.ParseFloat(loadColHairAccessory[0]) / 255f;
				float gHA = ToolBox.ParseFloat(loadColHairAccessory[1])/ 255f;
				float bHA = ToolBox.ParseFloat(loadColHairAccessory[2]) / 255f;
			
				headWear[1].color = new Color(rHA, gHA, bHA);
				NGUITools.SetActive(headWear[1].gameObject, true);	
			}
			
			// Earrings, like glasses, index their table directly, with no -1 case.
			string spriteNameEarring =  CharacterData.earrings_male[character.earring][1];
			
			// Earring
			if (spriteNameEarring == "null") NGUITools.SetActive(headWear[2].gameObject, false);
			else
			{
				headWear[2].spriteName = spriteNameEarring;
				
				string colEarring = CharacterData.colour_clothes_male[character.colour_earring][1];
					
				string[] loadColEarring = colEarring.Split("/"[0]);
				float rE = ToolBox.ParseFloat(loadColEarring[0]) / 255f;
				float gE = ToolBox.ParseFloat(loadColEarring[1])/ 255f;
				float bE = ToolBox.ParseFloat(loadColEarring[2]) / 255f;
			
				headWear[2].color = new Color(rE, gE, bE);
				NGUITools.SetActive(headWear[2].gameObject, true);
			}
		}
		else
		{
			// Mirrors the male branch, using the female glasses, accessory and earring tables and
			// the female clothes colours.
			string spriteNameGlasses =  CharacterData.glasses_female[character.glasses][1];
			
			// Glasses
			if (spriteNameGlasses == "null") NGUITools.SetActive(headWear[0].gameObject, false);
			else
			{
				headWear[0].spriteName = spriteNameGlasses;
				
				string colGlasses = CharacterData.colour_clothes_female[character.colour_glasses][1];
					
				string[] loadColGlasses = colGlasses.Split("/"[0]);
				float rG = ToolBox.ParseFloat(loadColGlasses[0]) / 255f;
				float gG = ToolBox.ParseFloat(loadColGlasses[1])/ 255f;
				float bG = ToolBox.ParseFloat(loadColGlasses[2]) / 255f;
			
				headWear[0].color = new Color(rG, gG, bG);
				NGUITools.SetActive(headWear[0].gameObject, true);
			}
		
			string spriteNameHairAccessory;
			
			if(character.accessories_hair == -1) spriteNameHairAccessory = "null";
			else spriteNameHairAccessory = CharacterData.accessories_hair_female[character.accessories_hair][1];
			
			// Hair Accessory
			if (spriteNameHairAccessory == "null") NGUITools.SetActive(headWear[1].gameObject, false);
			else
			{
				headWear[1].spriteName = spriteNameHairAccessory;
				
				string colHairAccessory = CharacterData.colour_clothes_female[character.colour_hair_accessory][1];
					
				string[] loadColHairAccessory = colHairAccessory.Split("/"[0]);
				float rHA = ToolBox.ParseFloat(loadColHairAccessory[0]) / 255f;
				float gHA = ToolBox.ParseFloat(loadColHairAccessory[1])/ 255f;
				float bHA = ToolBox.ParseFloat(loadColHairAccessory[2]) / 255f;
			
				headWear[1].color = new Color(rHA, gHA, bHA);
				NGUITools.SetActive(headWear[1].gameObject, true);	
			}
			
			string spriteNameEarring =  CharacterData.earrings_female[character.earring][1];
			
			// Earring
			if (spriteNameEarring == "null") NGUITools.SetActive(headWear[2].gameObject, false);
			else
			{
				headWear[2].spriteName = spriteNameEarring;
				
				string colEarring = CharacterData.colour_clothes_female[character.colour_earring][1];
					
				string[] loadColEarring = colEarring.Split("/"[0]);
				float rE = ToolBox.ParseFloat(loadColEarring[0]) / 255f;
				float gE = ToolBox.ParseFloat(loadColEarring[1])/ 255f;
				float bE = ToolBox.ParseFloat(loadColEarring[2]) / 255f;
			
				headWear[2].color = new Color(rE, gE, bE);
				NGUITools.SetActive(headWear[2].gameObject, true);
			}
		}
	}
}
