using UnityEngine;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Picks an artist group for the fandom list ("Popup_Fandom_Artist"): one button a group,
    /// named by its group code. The chosen group is in State once the popup has closed with OK.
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

        public CommonButton[] Groups;
        // The name of the group picked.
        public UILabel SelectLabel;

        protected override void OnBuild()
        {
            foreach (CommonButton group in Groups)
            {
                group.Text = GroupControl.Find(short.Parse(group.name)).Name;
            }
            SelectLabel.text = string.Empty;
            // OK needs a group picked.
            BtnOkEnable = false;
        }

        private void OnGroup(GameObject go)
        {
            SoundFx.Play(DefaultSoundSelect);
            State.selectGroupID = short.Parse(go.name);
            SelectLabel.text = GroupControl.Find(State.selectGroupID).Name;
            BtnOkEnable = true;
        }
    }
}
