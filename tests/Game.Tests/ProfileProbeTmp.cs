using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    [Collection("Game")]
    public class ProfileProbeTmp
    {
        private readonly ITestOutputHelper output;
        public ProfileProbeTmp(ITestOutputHelper output) { this.output = output; }

        void Do(string what)
        {
            if (what.StartsWith("type "))
            {
                var parts = what.Split(' ');
                Host.Find(parts[1]).GetComponent<UIInput>().text = parts[2];
                return;
            }
            output.WriteLine(">> " + what + " " + Host.Tap(what));
            Host.Settle(0.5f);
        }
        void Show(string filter = "")
        {
            foreach (var l in Host.Screen()) if (l.Contains(filter) && !l.Contains("LobbyScene/")) output.WriteLine(l);
        }

        [Fact]
        public void ProbeProfile()
        {
            var server = TestServer.Start();
            var account = TestGame.StartToLobbyAfterTutorial(server, a => TestGame.SkipDailyPopups());
            Host.Settle(2f);
            Do("BtnProfile");
            Do("BtnModify");
            Show("Popup_Info_Edit");
            Do("Popup_Info_Edit/BtnProfile");
            Show("Popup_Select_Star");
            Do("Popup_Select_Star/Stars/102");
            output.WriteLine("server profileImage " + account.profileImage);
            Show("Popup_Info_Edit");
            Do("type Popup_Info_Edit/NicknameInput Player");
            Do("Popup_Info_Edit/BtnName");
            Show("Popup_Notice");
            Do("Popup_Notice_1Btn/BtnOk");
            Do("type Popup_Info_Edit/NicknameInput Neo");
            Do("Popup_Info_Edit/BtnName");
            output.WriteLine("server nickname " + account.nickname);
            Show("Name");
            Do("BtnCoupon");
            Do("type Popup_Coupon/CodeInput NOPE");
            Do("Popup_Coupon/BtnUse");
            Show("Popup_Coupon");
            Do("type Popup_Coupon/CodeInput WELCOME100");
            Do("Popup_Coupon/BtnUse");
            Show("Popup_Reward");
            Do("Popup_Reward/BtnOk");
            output.WriteLine("diamond " + account.diamond + " " + com.quaretra.superstar.app.control.contents.UserControl.Diamond);
            Show("DiamondLabel");
            Do("BtnCoupon");
            Do("type Popup_Coupon/CodeInput WELCOME100");
            Do("Popup_Coupon/BtnUse");
            Show("Popup_Coupon/ResultLabel");
            Do("Popup_Coupon/BtnCancel");
            Do("BtnGuestSupport");
            Show("Popup_Notice_2Btn");
            Do("Popup_Notice_2Btn/BtnOk");
            Do("BtnGuestSignUp");
            Do("type Popup_Sign_Up/EmailInput bad-mail");
            Do("type Popup_Sign_Up/PasswordInput pw1");
            Do("Popup_Sign_Up/BtnSignUp");
            Show("Popup_Notice");
            Do("Popup_Notice_1Btn/BtnOk");
            Do("type Popup_Sign_Up/EmailInput me@example.com");
            Do("Popup_Sign_Up/BtnSignUp");
            Do("Popup_Notice_1Btn/BtnOk");
            Show("InfoLayout");
            Do("BtnLoginChangeEmail");
            Do("type Popup_Info_ChangeEmail/EmailInput me2@example.com");
            Do("type Popup_Info_ChangeEmail/PasswordInput wrong");
            Do("Popup_Info_ChangeEmail/BtnChange");
            Show("Popup_Notice");
            Do("Popup_Notice_1Btn/BtnOk");
            Do("type Popup_Info_ChangeEmail/PasswordInput pw1");
            Do("Popup_Info_ChangeEmail/BtnChange");
            Show("Popup_Notice");
            Do("Popup_Notice_1Btn/BtnOk");
            output.WriteLine("email " + account.email);
            Do("BtnLoginChangePassword");
            Do("type Popup_Info_ChangePassword/PasswordInput pw1");
            Do("type Popup_Info_ChangePassword/NewPasswordInput pw2");
            Do("Popup_Info_ChangePassword/BtnChange");
            Show("Popup_Notice");
            Do("Popup_Notice_1Btn/BtnOk");
            output.WriteLine("password " + account.password);
            Do("Popup_Info/BtnOk");
            Do("WeeklyRank/WorldRankingObjects/5");
            Show("Popup_Info");
            Do("Popup_Info/BtnOk");
            Do("BtnProfile");
            Do("BtnTouchSync");
            Host.Settle(2f);
            output.WriteLine(com.quaretra.superstar.app.control.SceneControl.SceneId.ToString());
            foreach (var e in Host.Errors) output.WriteLine(e);
            server.Stop();
        }
    }
}
