/*
 * Plays the animation named by this item's label text.
 */
using UnityEngine;

public class AnimListItem : MonoBehaviour {

	public UILabel animLabel;
	public ExpressionsTesting expressTest;

	public void PlayAnim()
	{
		expressTest.PlayAnimation(animLabel.text);
	}
}
