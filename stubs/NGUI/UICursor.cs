// Stand-in for NGUI's UICursor: a sprite used as a pointer; the game places it itself, so it holds nothing more.
using UnityEngine;

public class UICursor : MonoBehaviour
{
}
