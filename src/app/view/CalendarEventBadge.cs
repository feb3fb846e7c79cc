/*
 * Applies a prepared set of colors, letter spacing, text and scale to an event badge's sprite and
 * label, and stops or optionally hides its sparkle animation. A caller fills a Params object and
 * passes it to Refresh, which copies each value onto the widgets.
 */
using UnityEngine;
using System;


namespace com.quaretra.superstar.app.view
{

public class CalendarEventBadge : View
{
    public class Params : IDisposable
    {
        public Color        colorEvtBG;
        public Color        colorEvtName;
        public int          spacingXEventName;
        public string       textEventName;
        public Vector3      scaleEventName;

        /// <summary>
        /// Dispose only returns the fields to default values: zero colors and scale, zero spacing
        /// and null text.
        /// </summary>
        public void Dispose()
        {
            colorEvtBG          = new Color();
            colorEvtName        = new Color();
            spacingXEventName   = 0;
            textEventName       = null;
            scaleEventName      = new Vector3();
        }
    }

    public UILabel      EventName;
    public UISprite     EventBadge;

    public Animation    SparkleBadge;

    public void Refresh(Params p)
    {
        EventBadge.color = p.colorEvtBG;
        EventName.spacingX = p.spacingXEventName;
        EventName.text = p.textEventName;
        EventName.color = p.colorEvtName;
        EventName.gameObject.transform.localScale = p.scaleEventName;
    }

    /// <summary>
    /// With isHide true the sparkle's object is deactivated before the animation is stopped.
    /// </summary>
    public void StopSparkleBadge(bool isHide=false)
    {
        if(isHide) {
            SparkleBadge.gameObject.SetActive(false);
        }
        SparkleBadge.Stop();
    }
}

}
