/*
 * Holds references to avatar data categories, with no behaviour.
 */
using UnityEngine;

public class AvatarDataTop : MonoBehaviour {

	public AvatarDataCategory[] dataCategory;
}
