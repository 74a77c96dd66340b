/*
 * Holds label references for one avatar data category.
 */
using UnityEngine;

public class AvatarDataCategory : MonoBehaviour {

	public UILabel[] dataLabel;
}
