// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UIFilledSprite, UITexture): they hold what they would show; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Color color { get; set; } = Color.white;

    public Pivot pivot { get; set; } = Pivot.Center;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public virtual Texture mainTexture { get; set; }

    // Nothing is drawn, so there is no pixel size to fit.
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";

    public int spacingX { get; set; }

    // The printed size in units of the font size: the longest line counted one unit a character, by the number of lines.
    public Vector2 relativeSize
    {
        get
        {
            if (string.IsNullOrEmpty(text))
            {
                return new Vector2(0f, 0f);
            }
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = System.Math.Max(longest, line.Length);
            }
            return new Vector2(longest, lines.Length);
        }
    }

    // Nothing is drawn, so the position needs no rounding.
    public void MakePositionPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
    public float fillAmount { get; set; } = 1f;
}

public class UITexture : UIWidget
{
}
