using UnityEngine;

/// <summary>
/// Colours a group of sprites together: the sprites of its object and of the active objects below.
/// </summary>
public class UISpriteColorGroup : MonoBehaviour
{
    public Color Color
    {
        set
        {
            foreach (UISprite sprite in gameObject.GetComponentsInChildren<UISprite>())
            {
                sprite.color = value;
            }
        }
    }
}
