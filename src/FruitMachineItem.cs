/*
 * Represents one topic button on a fruit machine wheel, tracking whether it is still on the
 * visible part of the wheel and switching its click collider and background on and off.
 */
using UnityEngine;

public class FruitMachineItem : MonoBehaviour
{
	Transform tr;

	[HideInInspector]
	public bool on = false;

	//for min/max
	Transform parentObject;

	public Animation anim;
	public GameObject background;

	public UISprite sprite;
	public UILabel label;

	//value of the subject that would be shown if chosen
	public string buttonTopic;
	public int topicNumber;
	public int buttonNumber;
	public float min = -100f;
	public float max = 500f;

	void Start ()
	{
		tr = transform;
		parentObject = transform.parent.parent;
	}
		
	void OnOutside ()
	{
		on=false;
	}

	void Update ()
	{
		// The item's y is added to its grandparent's because the item moves with the wheel; once
		// below min, the on flag is cleared.
		if ((tr.localPosition + parentObject.localPosition).y < min && on)
		{
			OnOutside();
		}
	}

	public void ActivateButton (bool playAnimation)
	{
		NGUITools.SetActive(background, true);

		// The collider is enabled only in ButtonAnimationFinished, so when the animation plays,
		// the button stays unclickable until that method runs.
		if (playAnimation == true) {
			anim.Play();
		}
		else {
			ButtonAnimationFinished();
		}
	}

	public void ButtonAnimationFinished()
	{
		GetComponent<Collider>().enabled = true;
		NGUITools.SetActive(background, true);
		background.transform.localScale = new Vector3(1f, 1f, 0f);
	}

	public void DeactivateButton ()
	{
		anim.Stop();
		GetComponent<Collider>().enabled = false;
		NGUITools.SetActive(background, false);
	}
}
