/*
 * Holds the widgets for two character profiles, a dream date and a date to avoid, and gives
 * helpers that fill one profile from data: eye and hair tint, a stereotype icon and label, and
 * five personality icons. Each helper receives the target widgets as parameters, so the same code
 * fills either profile.
 */
using UnityEngine;
using System;

public class DreamDate : MonoBehaviour 
{
	
// dream
 public GameObject dreamDateParentObject; 
 public UISprite dreamHairColourSprite ;
 public UISprite dreamEyeColourSprite ;
 public UISprite dreamStereotypeSprite ;
 public UILabel dreamStereotypeLabel;
 public UISprite[] dreamPersonalitySprite ;

// avoid
 public GameObject avoidParentObject;
 public UISprite avoidHairColourSprite ;
 public UISprite avoidEyeColourSprite ;
 public UISprite avoidStereotypeSprite ;
 public UILabel avoidStereotypeLabel;
 public UISprite[] avoidPersonalitySprite ;
 
 public void Hide()
 {
  NGUITools.SetActive(this.gameObject, false);
 }
 
 private void FillEyeColour( int eyeColour, UISprite eyeColourSprite)
 {
  // Column 1 of the eye colour row holds three 0–255 numbers separated by '/'; each is divided by
  // 255 for Unity's 0–1 range, so "255/128/0" becomes (1, 0.502, 0).
  string[] spriteName = CharacterData.colour_eyes[eyeColour][1].Split( "/"[0]  );
   float r = ToolBox.ParseFloat(spriteName[0]);
   float g = ToolBox.ParseFloat(spriteName[1]);
   float b = ToolBox.ParseFloat(spriteName[2]);
   r = r / 255.0f;
   g = g / 255.0f;
   b = b / 255.0f;
   Color color = new Color(r,g,b);

  eyeColourSprite.color = color;  
 }
 
 private void FillHairColour( int hairColour, UISprite hairColourSprite )
 {
  // Same "r/g/b" parsing and scaling as FillEyeColour, read from the female hair colour table.
  string[] spriteName = CharacterData.colour_hair_female[hairColour][1].Split( "/"[0]  );
   float r = ToolBox.ParseFloat(spriteName[0]);
   float g = ToolBox.ParseFloat(spriteName[1]);
   float b = ToolBox.ParseFloat(spriteName[2]);
   r = r / 255.0f;
   g = g / 255.0f;
   b = b / 255.0f;
   Color color = new Color(r,g,b);

  hairColourSprite.color = color;
 }

 private void FillStereotype( int stereotype, UISprite stereotypeSprite, UILabel stereotypeLabel )
 {
  // The int is cast to StereoType; a value without a case logs a warning and keeps the old sprite
  // name, but the label below is still set.
  switch( (StereoType)stereotype )
  {
  case StereoType.Edgy :
    stereotypeSprite.spriteName = "shop_edgy";
   break;
  case StereoType.Vintage :
   stereotypeSprite.spriteName = "shop_vintage";
   break;     
  case StereoType.Hippy :
   stereotypeSprite.spriteName = "shop_hippy";
   break;
  case StereoType.Chic :
   stereotypeSprite.spriteName = "shop_chic";
   break;
  case StereoType.Arty :
   stereotypeSprite.spriteName = "shop_arty";
   break;
  case StereoType.Practical :
   stereotypeSprite.spriteName = "shop_practical";
   break;
  case StereoType.Sporty :
   stereotypeSprite.spriteName = "shop_sporty";
   break;
  case StereoType.Glam :
   stereotypeSprite.spriteName = "shop_glam";
   break;
  case StereoType.Geeky :
   stereotypeSprite.spriteName = "shop_geeky";
   break;
  case StereoType.Hipster :
   stereotypeSprite.spriteName = "shop_hipster";
   break;
  default :
   Debug.LogWarning( "Incorrect stereotype: " + stereotype );
   break;
  }  
  // The text key is "#stereo0" followed by the number, so stereotype 4 reads "#stereo04".
  stereotypeLabel.text = ConversationData.gameText[ "#stereo0"+stereotype] + "";
 }

 /// <summary>
 /// Each flag picks one sprite of a pair, true choosing the first: active or relaxed, control or
 /// free, introvert or extrovert, oldschool or experimental, romantic or spicy. Both arrays need at
 /// least five entries.
 /// </summary>
 private void FillPersonality( bool[] personality, UISprite[] personalitySprite )
 {
  if( personality[0] )
   personalitySprite[0].spriteName = "active";
  else
   personalitySprite[0].spriteName = "relaxed";

  if( personality[1] )
   personalitySprite[1].spriteName = "control";
  else
   personalitySprite[1].spriteName = "free";
   
  if( personality[2] )
   personalitySprite[2].spriteName = "introvert";
  else
   personalitySprite[2].spriteName = "extrovert";
   
  if( personality[3] )
   personalitySprite[3].spriteName = "oldschool";
  else
   personalitySprite[3].spriteName = "experimental";
   
  if( personality[4] )
   personalitySprite[4].spriteName = "romantic";
  else
   personalitySprite[4].spriteName = "spicy";  
 }

}
