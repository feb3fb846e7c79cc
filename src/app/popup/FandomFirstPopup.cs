using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// The fandom list ("Popup_Fandom_First"): the fandoms of FandomControl.Map, of the group
    /// FandomControl.SelectGroupID, one row each with a join button; and a new fandom's name to
    /// create one. Once the player is a member it closes with isCreate.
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

        private const string ROW = "Prefabs/Popup_Fandom_First/FandomObject";

        public Transform FandomList;
        // Shown when the group has no fandom.
        public UILabel EmptyLabel;
        public UIInput NameInput;

        protected override void OnBuild()
        {
            foreach (FandomControl.FandomInfo info in FandomControl.Map.Values)
            {
                GameObject row = (GameObject)Instantiate(Resources.Load<GameObject>(ROW));
                // OnJoin finds the fandom by the row's name.
                row.name = info.ID.ToString();
                row.transform.parent = FandomList;
                row.transform.FindChild("Name").GetComponent<UILabel>().text = info.Name;
                row.transform.FindChild("Master").GetComponent<UILabel>().text = info.Master.Nickname;
                row.transform.FindChild("MemberCount").GetComponent<UILabel>().text = info.Members.Count.ToString();
                row.transform.FindChild("BtnJoin").GetComponent<UIButtonMessage>().target = gameObject;
                ShowRequested(row);
            }
            EmptyLabel.gameObject.SetActive(FandomControl.Map.Count == 0);
        }

        // A fandom asked already shows that instead of its join button.
        private static void ShowRequested(GameObject row)
        {
            bool requested = FandomControl.JoinQueue.Contains(long.Parse(row.name));
            row.transform.FindChild("BtnJoin").gameObject.SetActive(!requested);
            row.transform.FindChild("Requested").gameObject.SetActive(requested);
        }

        protected override Popup.Result AllocResultType()
        {
            return new Result();
        }

        // Button message of a row's join button.
        private void OnJoin(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            GameObject row = go.transform.parent.gameObject;
            LoadingIndicator.Active();
            FandomControl.Join(long.Parse(row.name), result =>
            {
                LoadingIndicator.Complete();
                switch (result)
                {
                    case FandomControl.JOIN_RESULT.Joined:
                        CloseAsMember();
                        break;
                    case FandomControl.JOIN_RESULT.Requested:
                        ShowRequested(row);
                        break;
                    default:
                        ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, null);
                        break;
                }
            });
        }

        // Makes a fandom of the typed name, with the player as its master.
        private void OnCreate(GameObject go)
        {
            SoundFx.Play(DefaultSoundDecide);
            LoadingIndicator.Active();
            FandomControl.Create(FandomControl.SelectGroupID, NameInput.text, ok =>
            {
                LoadingIndicator.Complete();
                if (!ok)
                {
                    ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, null);
                    return;
                }
                CloseAsMember();
            });
        }

        // The membership is new and the fandom's information not taken yet.
        private void CloseAsMember()
        {
            Result result = (Result)RetBuffer;
            result.isOk = true;
            result.isCreate = true;
            result.isForce = true;
            Close();
        }
    }
}
