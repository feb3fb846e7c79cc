// Stand-in for NGUI's UIPanel and UIDraggablePanel: containers of widgets; nothing is drawn, culled or scrolled.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // Nothing is drawn, so there is nothing to rebuild.
    public void Refresh()
    {
    }

    // The game's addition to NGUI: hides the object while it is outside the panel's clip area; nothing is clipped here.
    public void AddCullingObject(GameObject obj, bool enable)
    {
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    // Nothing is scrolled, so the panel is always at its start.
    public void ResetPosition()
    {
    }
}
