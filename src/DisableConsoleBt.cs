/*
 * Unless the app runs on Ouya, shifts this object's local x left by offsetX and disables its
 * UIWidget, doing nothing if no widget is attached.
 */
using UnityEngine;

public class DisableConsoleBt : MonoBehaviour {

    public float offsetX;

    UIWidget widget;
    void Awake()
    {
        if (ApplicationManager.Instance.isOuya)
            return;

        widget = GetComponent<UIWidget>();

        if (widget == null)
            return;

        DisableMobile();
    }

    void DisableMobile()
    {
        // The widget sits on this object, so both transforms are the same one; for example, x 100
        // with offsetX 20 becomes 80.
        TransformSetter.SetLocalPositionX(widget.transform, transform.localPosition.x - offsetX);
        widget.enabled = false;
    }
}
