/*
 * Builds the fandom popup from FandomControl.Information when OnBuild runs. It fills the header
 * labels first and then adds one row prefab per member under MemberList. The group name is looked
 * up from the fandom's GroupID through GroupControl.
 */
using UnityEngine;
using com.quaretra.superstar.app.control.contents;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// The player's fandom ("Popup_Fandom"), as FandomControl.Information holds it: its name, its
    /// group, its master and one row a member.
    /// </summary>
    public class FandomPopup : Popup
    {
        public UILabel NameLabel;
        public UILabel GroupLabel;
        public UILabel MasterLabel;
        public UILabel MemberCountLabel;
        public Transform MemberList;

        protected override void OnBuild()
        {
            FandomControl.FandomInfo info = FandomControl.Information;
            NameLabel.text = info.Name;
            GroupLabel.text = GroupControl.Find(info.GroupID).Name;
            MasterLabel.text = info.Master.Nickname;
            MemberCountLabel.text = info.Members.Count.ToString();
            for (int i = 0; i < info.Members.Count; i++)
            {
                // Each row is named by the member's index in Information.Members. Its MasterMark
                // shows only for a member flagged IsMaster. Nothing clears MemberList first, so
                // the rows are built once for each opening.
                GameObject row = (GameObject)Instantiate(Resources.Load<GameObject>(Define.FandomMemberObjectPath));
                row.name = i.ToString();
                row.transform.parent = MemberList;
                row.transform.FindChild("Nickname").GetComponent<UILabel>().text = info.Members[i].Nickname;
                row.transform.FindChild("MasterMark").gameObject.SetActive(info.Members[i].IsMaster);
            }
        }
    }
}
