/*
 * Shows one icon for each topic already discussed with the current candidate on the confirmation
 * screen. Populate destroys the icons from the previous call, collects the discussed conversation
 * indices and sizes the background for one or two rows. It then clones the hidden template once
 * per index, and GetSpriteNameForConversation picks each sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreYouSureDiscussedUI : MonoBehaviour {
    public GameObject iconPrefab;
    public GameObject iconParent;
    public UISprite contentBackground;
    
    public int oneRowHeight = 80;
    public int twoRowHeight = 164;
    
    public float spacingX = 80f;
    public float spacingY = 80f;
    
    /// <summary>
    /// Clones made by CreateIcon, kept so the next Populate can destroy them.
    /// </summary>
    List<GameObject> iconObjects = new List<GameObject>();
    
    public void Populate() {
        NGUITools.SetActive(gameObject, true);
        
        // Destroy children if any
        for (int i = 0; i < iconObjects.Count; i++) {
            Destroy(iconObjects[i]);
        }
        iconObjects.Clear();
        
        List<int> discussedItems = new List<int>(6);
        for (int i = 0; i < Top.candidate.hadConversation.Length; i++) {
            // skip the age conversation when discussed
            if (i != 16 && Top.candidate.hadConversation[i]) {
                discussedItems.Add(i);
            }
        }
        
        Vector3 pos = iconPrefab.transform.localPosition;
        // More than three topics need a second row, so four or more switch the background to
        // twoRowHeight.
        if (discussedItems.Count > 3) {
            contentBackground.height = twoRowHeight;
        } else {
            contentBackground.height = oneRowHeight;
        }
        
        // Row one starts at the template's position and steps by spacingX; the fourth icon
        // restarts at the template's x with y set to -spacingY. With five topics and the default
        // spacing, three icons go at x0, x0+80 and x0+160, then two at x0 and x0+80 with y -80.
        // Icons past the sixth stay on the second row, further right.
        for (int i = 0; i < discussedItems.Count; i++) {
            if (i == 3) {
                // 4th item - new row
                pos.x = iconPrefab.transform.localPosition.x;
                pos.y = -spacingY;
            }
            CreateIcon(discussedItems[i], pos);
            pos.x += spacingX;
        }
        
        // The template itself stays hidden; CreateIcon activates each clone.
        NGUITools.SetActive(iconPrefab, false);
    }
    
    void CreateIcon(int conversationIndex, Vector3 position) {
        var icon = NGUITools.AddChild(iconParent, iconPrefab);
        NGUITools.SetActive(icon, true);
        icon.transform.localPosition = position;

        UISprite sprite = icon.GetComponent<UISprite>();
        sprite.spriteName = GetSpriteNameForConversation(conversationIndex);
        
        iconObjects.Add(icon);
    }
    
    /// <summary>
    /// Indices 1 to 3 share one icon; 0, 16 and any other value give string.Empty.
    /// </summary>
    string GetSpriteNameForConversation(int conversationIndex) {
        switch (conversationIndex) {
            case 1:
            case 2:
            case 3:
                return "Icons/interest";
            case 4:
                return "Icons/occupation";
            case 5:
                return "Icons/horoscope";
            case 6:
                return "Icons/pleasure";
            case 7:
                return "Icons/bad_habits";
            case 8:
                return "Icons/activity";
            case 9:
                return "Icons/controlled";
            case 10:
                return "Icons/extrovert";
            case 11:
                return "Icons/experimental";
            case 12:
                return "Icons/spicy";
            case 13:
                return "Icons/facial_hair";
            case 14:
                return "Icons/hair_style";
            case 15:
                return "Icons/clothing";
            case 16:
                break;
        }
        return string.Empty;
    }
}
