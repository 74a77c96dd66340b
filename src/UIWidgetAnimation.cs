using UnityEngine;

/// <summary>
/// Update runs in edit mode too, pushing alpha to the widget there.
/// </summary>
[ExecuteInEditMode]
public class UIWidgetAnimation : MonoBehaviour
{
    public float alpha = 1.0f;
	
    UIWidget widget;
	
    void Awake()
    {
        widget = GetComponent<UIWidget>();
    }

    void Update()
    {
        // NOTE: Just do a quick test in Update instead of having to check whether or
        // not the alpha was actually changed in the inspector.
		if ( alpha != widget.alpha )
        {
			widget.alpha = alpha;
        }
    }
}
