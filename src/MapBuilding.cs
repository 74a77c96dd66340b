/*
 * Drives one building on the map. TurnOn and TurnOff tint it white or black and make it
 * unselectable. SetSelectable adds the pointer and the click collider, and SetSelected starts the
 * scale tween and shows the name label. Clicks report stereotypeIndex to mapScreen.
 */
using UnityEngine;

public class MapBuilding : MonoBehaviour
{
	public MapSubscreen mapScreen;
	
	public UISprite building;
	public UISprite pointer;
	public UILabel nameLabel;
	
	public Transform buildingBaseTransform;
	
	public int stereotypeIndex;

	void Start()
	{
		NGUITools.SetActive(nameLabel.gameObject, false);
	}
	
	public void TurnOn()
	{
		building.color = Color.white;
		
		SetUnselectable();
	}
	
	public void TurnOff()
	{
		building.color = Color.black;
		
		SetUnselectable();
	}
	
	public void SetSelectable()
	{
		TurnOn();
		
		NGUITools.SetActive(pointer.gameObject, true);
		
		GetComponent<Collider>().enabled = true;
		
		if(nameLabel.gameObject.activeSelf)
		{
			nameLabel.GetComponent<Animation>().Play("generalBounceOut");
		}
	}
	
	public void SetSelected()
	{
		// TurnOn disables the collider, so a selected building cannot be clicked again.
		TurnOn();
		
		TweenScale tw = building.GetComponent<TweenScale>();
		
		if(tw != null)
		{
			tw.enabled = true;
		}
		
		NGUITools.SetActive(nameLabel.gameObject, true);
		nameLabel.GetComponent<Animation>().Play("generalBounceIn");
	}
	
	private void SetUnselectable()
	{
		NGUITools.SetActive(pointer.gameObject, false);
		
		GetComponent<Collider>().enabled =false;
		
		TweenScale tw = building.GetComponent<TweenScale>();
		
		if(tw != null)
		{
			tw.enabled = false;
		}
		
		// Scale is reset to one because the tween may have been disabled part way through.
		building.transform.localScale = Vector3.one;
	}
	
	void OnClick()
	{
		mapScreen.StereotypeClicked(stereotypeIndex);
	}
}
