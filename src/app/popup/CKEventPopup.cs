using System;
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Promotion events ("CKPopupEvent"): one tab per event, the first event's steps and rewards.
    /// </summary>
    public class CKEventPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public EventMenu.Param[] menuDatas;
            public string desc;
            public string date;
            public string state;
            public DateTime refresh;
            public bool countDown;
            public EventStep.Param[] stepDatas;
        }
    }
}
