using UnityEngine;

/// <summary>
/// Sits on a character's animated object and takes the face changes that the character clips'
/// events and the screens ask for, handing each to the character's CharAnim (on the same object
/// or a parent). It registers itself as that CharAnim's characterAnimation.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
	public CharAnim charAnim;

	void Awake()
	{
		if (charAnim == null)
		{
			charAnim = GetComponentInParent<CharAnim>();
		}
		charAnim.characterAnimation = this;
	}

	public void ExpressionChange(string expressionName)
	{
		charAnim.ChangeExpression(expressionName);
	}

	public void Default()
	{
		charAnim.ResetExpression();
	}

	public void EyesChange(int eyeNumber)
	{
		charAnim.ChangeEyes(eyeNumber);
	}

	public void EyesDefault()
	{
		charAnim.DefaultEyes();
	}

	public void EyebrowsChange(int eyebrowNumber)
	{
		charAnim.ChangeEyebrows(eyebrowNumber);
	}

	public void EyebrowsDefault()
	{
		charAnim.DefaultEyebrows();
	}

	public void MouthChange(int mouthNumber)
	{
		charAnim.ChangeMouth(mouthNumber);
	}

	public void MouthDefault()
	{
		charAnim.DefaultMouth();
	}

	public void LookAtPlayer()
	{
		charAnim.LookAtPlayer();
	}
}
