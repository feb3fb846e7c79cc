namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Picks an artist group for the fandom list ("Popup_Fandom_Artist"). The chosen group is in
    /// State once the popup has closed with OK.
    /// </summary>
    public class FandomArtistPopup : Popup
    {
        public enum TYPE
        {
            Select
        }

        public new class Params : Popup.Params
        {
            public class ExData
            {
                public TYPE type;
            }

            public ExData Ex = new ExData();
        }

        public class StateData
        {
            public short selectGroupID;
        }

        public StateData State = new StateData();
    }
}
