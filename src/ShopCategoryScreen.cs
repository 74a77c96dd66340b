/*
 * Shows or hides the "new" badge on four shop category buttons. Each setter toggles exactly one
 * assigned GameObject through NGUITools.SetActive, leaving the other badges untouched.
 */
using UnityEngine;

public class ShopCategoryScreen : MonoBehaviour
{
    public GameObject restaurantNewIconGO;
    public GameObject blackBookNewIconGO;
    public GameObject salonNewIconGO;
    public GameObject utilityNewIconGO;
	
    #region New Icons Faster Call

    public void SetRestaurantNewIconVisible(bool visible)
    {
        NGUITools.SetActive(restaurantNewIconGO, visible);
    }

    public void SetBlackBookNewIconVisible(bool visible)
    {
        NGUITools.SetActive(blackBookNewIconGO, visible);
    }

    public void SetSalonNewIconVisible(bool visible)
    {
        NGUITools.SetActive(salonNewIconGO, visible);
    }
	
	public void SetUtilityNewIconVisible(bool visible)
    {
        NGUITools.SetActive(utilityNewIconGO, visible);
    }
	
    #endregion
}
