/*
 * Holds references for a mouse pointer sprite and deactivates its own GameObject on Awake.
 */
using UnityEngine;

public class MousePointer : MonoBehaviour
{
    public GameObject mousePointer;
    public UICamera uiCamera;
    public UISprite mousePointerSprite;

    private void Awake()
    {
        NGUITools.SetActive(base.gameObject, false);
    }
}
