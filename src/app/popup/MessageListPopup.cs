namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// The post box ("Popup_Message_List").
    /// </summary>
    public class MessageListPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public string emptyText;
            public string notifyText;
            public string receiptText;
            public string daysText;
            public string hoursText;
            public string minutesText;
            public string secondsText;
            public string expiredText;
        }
    }
}
