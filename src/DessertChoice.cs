/*
 * Runs the dessert-picking step of the trolley mini game. Populate fills the dessert buttons from
 * the trolley's dessert list in shuffled order. Selected records a pick, Confirm hands control
 * back to DessertTrolley, and Cheat spends coins to remove a wrong option. The shuffled desserts
 * array is the shared state: button slot i shows desserts[i], and Selected and Cheat map a button
 * back to its dessert through it. Populate must run before Selected or Cheat, since it loads that
 * array and sets cheatCost and numberOfCheats. On a player's first date a hand pointer marks the
 * candidate's dessert, the cheat button is hidden and only that dessert can be picked.
 */
using UnityEngine;

public class DessertChoice : MonoBehaviour
{
 public DessertTrolley dessertTrolley;
 private KittyMessageUI kittyMessageNormalUI;
 public Animation anim;
 public GameObject buttonParent;
 public GameObject handPointerObject;
 public UIButton[] dessertButton;
 public UILabel[] dessertLabel;
 public UISprite[] dessertIcon;
 public UISprite[] dessertTick;
 public UISprite[] dessertBackground;
 public UISprite buttonBacking;
 public UIButton confirmButton;
 public UIButton cheatButton;
 public UILabel cheatCostLabel;
 /// <summary>
 /// Dessert IDs for this round, taken from the trolley in Populate and then shuffled; every
 /// per-button array (labels, icons, ticks, backgrounds) is indexed in step with it.
 /// </summary>
 public int[] desserts;
 /// <summary>
 /// Dessert ID, not a button index; DessertTrolley compares it with the trolley's candidateDessert
 /// to choose the good or bad reaction.
 /// </summary>
 public int dessertSelected;
 
 private uint cheatCost;
 /// <summary>
 /// Starts at the number of desserts and drops by one per paid cheat; the cheat button hides once
 /// it reaches 2.
 /// </summary>
 private int numberOfCheats;
 
 public void Populate()
 {
  cheatCost = PriceHelper.GetPriceFromHash("#price_dessertTrolley_cheat");
  cheatCostLabel.text = cheatCost+"";
  NGUITools.SetActive(confirmButton.gameObject, false);
  NGUITools.SetActive(cheatButton.gameObject, true);    
  desserts = dessertTrolley.trolley.desserts;
  // With six desserts, cheats take this to 5, 4, 3 and then 2, so the fourth cheat hides the
  // button, leaving two buttons when all six were showing.
  numberOfCheats = desserts.Length;
  // Every button is switched on before ButtonDifficulty runs, because ButtonDifficulty only hides
  // the extras for the level; in the reverse order the hidden buttons would come back.
  for(int i=0;i<dessertButton.Length;i++)
   NGUITools.SetActive(dessertButton[i].gameObject, true);
  ButtonDifficulty();
  ToolBox.ShuffleThisArray(ref desserts);
  UIButton pointerTo = null;
  for(int i=0;i<desserts.Length;i++)
  {    
   NGUITools.SetActive(dessertTick[i].gameObject, false);
   dessertBackground[i].spriteName = "button_pink";
   // Columns of a dessert_names row used here: 7 is the gameText key for the name, 2 the icon
   // sprite, 4 the icon scale, 5 an "x,y" icon offset.
   string stringID = ConversationData.dessert_names[desserts[i]][7];
   dessertLabel[i].text = ConversationData.gameText[stringID];
   dessertIcon[i].spriteName = ConversationData.dessert_names[desserts[i]][2];
   float scale = ToolBox.ParseFloat(ConversationData.dessert_names[desserts[i]][4]);
   dessertIcon[i].transform.localScale = new Vector3(scale,scale,1f);
   // For example, "10,-5" places the icon at (10, -5, 0) inside its button.
   string[] position = ConversationData.dessert_names[desserts[i]][5].Split(new char[]{','});
   dessertIcon[i].transform.localPosition = new Vector3(ToolBox.ParseFloat(position[0]),ToolBox.ParseFloat(position[1]),0f);
   // Remembers which button shows the candidate's dessert so the first-date hand pointer can be
   // placed over it.
   if(desserts[i] == dessertTrolley.trolley.candidateDessert)
    pointerTo = dessertButton[i];
  }    
  NGUITools.SetActive(this.gameObject, true);    
  anim.Play("enterButtons");    
  ConversationTools.HideNextButton();
  dessertTrolley.restaurantFlow.PlayGenericHUDAppearSoundEffect();
  if(Player.DatesCompleted()==0)
  {
   NGUITools.SetActive(handPointerObject,true);   
   NGUITools.SetActive(cheatButton.gameObject, false);
   // The pointer sits 100 units above the candidate's button.
   handPointerObject.transform.localPosition = pointerTo.transform.localPosition + new Vector3(0f,100f,0f);       
   }
  else
   NGUITools.SetActive(handPointerObject,false);   
 }
 
 private void ButtonDifficulty()
 {
  // Level 1 hides the fifth and sixth buttons and narrows the backing to 475; level 2 shows the
  // fifth only; level 3 shows both. Buttons two and four are repositioned for each layout. An
  // unknown level logs a warning and leaves every button on.
  switch(dessertTrolley.difficultyLevel)
  {
   case 1:
    NGUITools.SetActive(dessertButton[4].gameObject, false);
    NGUITools.SetActive(dessertButton[5].gameObject, false);
    dessertButton[1].transform.localPosition = new Vector3(-150f,-90f,0f);
    dessertButton[3].transform.localPosition = new Vector3(0,-90f,0f);
    buttonBacking.width = 475;
    buttonParent.transform.localPosition = new Vector3(250f,buttonParent.transform.localPosition.y,0f);
    break;
   case 2:
    NGUITools.SetActive(dessertButton[4].gameObject,true);
    NGUITools.SetActive(dessertButton[5].gameObject,false);
    dessertButton[1].transform.localPosition = new Vector3(-75f,-90f,0f);
    dessertButton[3].transform.localPosition = new Vector3(75f,-90f,0f);
    buttonBacking.width = 625;
    buttonParent.transform.localPosition = new Vector3(115f,buttonParent.transform.localPosition.y,0f);
    break;
   case 3:
    NGUITools.SetActive(dessertButton[4].gameObject, true);
    NGUITools.SetActive(dessertButton[5].gameObject, true);
    dessertButton[1].transform.localPosition = new Vector3(-150f,-90f,0f);
    dessertButton[3].transform.localPosition = new Vector3(0,-90f,0f);
    buttonBacking.width = 625;
    buttonParent.transform.localPosition = new Vector3(115f,buttonParent.transform.localPosition.y,0f);
    break;
   default:
    Debug.LogWarning("Error with difficulty level : "+dessertTrolley.difficultyLevel);
    break;
  }  
 }
     
 public void Selected(GameObject go)
 {
  var isFirstDate = false;
  
  if(Player.DatesCompleted()==0)
  {
   isFirstDate = true;
  }  
  
  dessertTrolley.restaurantFlow.PlayGenericSelectSoundEffect();

  // Button GameObjects must be named "Button" plus a 1-based number: "Button3" gives index 2.
  var buttonID = int.Parse(go.name.Replace("Button", string.Empty)) - 1;

  var chosenDesert = desserts[buttonID];

  // Guide the player to the first correct answer during the first game.  
  if(!isFirstDate || (isFirstDate && chosenDesert == dessertTrolley.trolley.candidateDessert))
  {    
   // Turn off all buttons
   for(var i = 0 ; i < desserts.Length ; i++ )
   {
    NGUITools.SetActive(dessertTick[i].gameObject, false);
    dessertBackground[i].spriteName = "button_pink";    
   }  
     
   // Turn on selected option
   dessertBackground[buttonID].spriteName = "button_green";

   // The dessert's display name goes to ConversationTools and to the trolley so later dialogue
   // lines can mention it.
   dessertSelected = chosenDesert;
   var chosenDessertStringID = ConversationData.dessert_names[dessertSelected][7];
   ConversationTools.clientDessert = ConversationData.gameText[chosenDessertStringID];
   dessertTrolley.dessertName = ConversationData.gameText[chosenDessertStringID];
  
   NGUITools.SetActive(confirmButton.gameObject,true);
  }
  else
  {   
    // Only the hint is shown here; the highlight, dessertSelected and the confirm button keep
    // their earlier state.
    var kittyMessageNormalUI = KittyMessageUI.MakeDefault();
    kittyMessageNormalUI.position = KittyMessageScreenPosition.MiddleCenter;
    
    Top.Kitty.ShowHUD("#kittytrolleygame03", kittyMessageNormalUI);
  }
  
 }
 
 public void Confirm()
 {   
  Top.Stats.UpdateStat("desserts eaten");
  NGUITools.SetActive(handPointerObject,false);  
  anim.Play("exitButtons");    
  dessertTrolley.restaurantFlow.HideAll();    
  // Moves DessertTrolley on from the stage that showed this panel to the stage that plays the
  // earpiece and the client's choice line.
  dessertTrolley.NextSequence();
  dessertTrolley.restaurantFlow.PlayGenericSelectSoundEffect();
 }
 
 public void Cheat()
 {
  if (Player.HasEnoughCoins((int)cheatCost))
  {
   
   // turn off one incorrect button
   for(var i=0;i<desserts.Length;i++)
   {
    if(NGUITools.GetActive(dessertButton[i].gameObject))
    {
     if(desserts[i]!=dessertTrolley.trolley.candidateDessert)
     {
      NGUITools.SetActive(dessertButton[i].gameObject, false);
      break;       
      }      
     }
    }
    
   // turn all ticks off
   for(var i=0;i<desserts.Length;i++)
   {
    NGUITools.SetActive(dessertTick[i].gameObject, false);
    dessertBackground[i].spriteName = "button_pink";    
   }      
   NGUITools.SetActive(confirmButton.gameObject, false);
    
   Top.RemoveCoinsFromPlayer(cheatCost);
   dessertTrolley.restaurantFlow.PlayMoneySoundEffect();
   Top.Stats.Analytics.CheatUsed("Dessert Trolley");
   Top.Stats.UpdateStat("Times Cheated");
   Top.Stats.UpdateStat("Coins spent on Cheating", cheatCost);
   numberOfCheats--;   
   if(numberOfCheats <= 2)
    NGUITools.SetActive(cheatButton.gameObject, false);
  }
  else
  {
   // Not enough coins: only a comment is shown, and no coins, counters or buttons change.
   KittyMessageUI kittyMessageNormalUI = KittyMessageUI.MakeDefault();
   kittyMessageNormalUI.position = KittyMessageScreenPosition.MiddleCenter;
   Top.Kitty.ShowComment("#kitty_not_enough_coins",kittyMessageNormalUI);
  }
 }
}
