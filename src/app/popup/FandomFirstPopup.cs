namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// The fandom list ("Popup_Fandom_First"): join or create a fandom.
    /// </summary>
    public class FandomFirstPopup : Popup
    {
        public enum FIND_TARGET
        {
            All
        }

        public new class Params : Popup.Params
        {
            public class ExData
            {
                public FIND_TARGET find;
            }

            public ExData Ex = new ExData();
        }

        public new class Result : Popup.Result
        {
            public bool isCreate;
            public bool isForce;
        }

        protected override Popup.Result AllocResultType()
        {
            return new Result();
        }
    }
}
