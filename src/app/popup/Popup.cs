using System;
using UnityEngine;
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Base of every popup and the popup manager: Open builds the named popup prefab from its
    /// Params, and the callback gets the Result when the popup closes.
    /// </summary>
    public class Popup : MonoBehaviour
    {
        public class Params
        {
            public string icon;
            public string title;
            public string message;
            public string[] messageList;
            public string btnOkText;
            public string btnCancelText;
            public Texture texture;
            public bool textureMakePixelPerfect;
            public bool useBtnX;
            public bool backBtnIsOk;
            public bool backBtnLock;
            public bool isInvisibleScene = Popup.DefaultInsivibleScene;
        }

        public class Result
        {
            public bool isOk;
            public bool isUserAction;
        }

        public delegate void OnResultCallback(Popup pop, Result btn);

        // Defaults that ViewControl sets for every popup.
        public static bool DefaultInsivibleScene;
        public static string DefaultSoundClose;
        public static string DefaultSoundCancel;
        public static string DefaultSoundDecide;
        public static string DefaultSoundSelect;

        /// <summary>
        /// False while popups are held back (during a play).
        /// </summary>
        public static bool Active { get; set; } = true;

        /// <summary>
        /// The top-most open popup, which takes the back key.
        /// </summary>
        public static Popup Focused
        {
            get { throw new NotImplementedException(); }
        }

        public static Popup Open(string prefabName, Params param, OnResultCallback callback = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens a popup that belongs to the current scene.
        /// </summary>
        public static Popup OpenByScene(string prefabName, Params param, OnResultCallback callback = null)
        {
            throw new NotImplementedException();
        }

        public static Popup Get(string prefabName)
        {
            throw new NotImplementedException();
        }

        public static void ClearEnv()
        {
            throw new NotImplementedException();
        }

        public static void Purge()
        {
            throw new NotImplementedException();
        }

        public UICache TitleBase;
        public UILabel TitleLabel;
        public UICache IconBase;
        public UISprite Icon;
        public UICache MessageBase;
        public UICache BtnOkBase;
        public CommonButton BtnOkAsCommon;
        public UICache BtnCancelBase;
        public UILabel BtnCancelLabel;
        public UICache Bg;
        public UICache DraggableArea;
        public UIDraggablePanel DraggablePanel;

        public Params ParamBuffer { get; private set; }
        public Result RetBuffer { get; private set; }

        public float DraggableAreaBottomPadding { get; set; }

        public string IconName
        {
            get { throw new NotImplementedException(); }
        }

        public string TitleText
        {
            get { throw new NotImplementedException(); }
        }

        public bool BtnOkEnable
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool BtnOkVisible
        {
            set { throw new NotImplementedException(); }
        }

        public bool BtnCancelVisible
        {
            set { throw new NotImplementedException(); }
        }

        public void Show()
        {
            throw new NotImplementedException();
        }

        public void Hide()
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
            throw new NotImplementedException();
        }

        public virtual void OnBack()
        {
            throw new NotImplementedException();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnBuild()
        {
        }

        protected virtual void OnClose()
        {
        }

        /// <summary>
        /// Asked before a button closes the popup; false keeps it open.
        /// </summary>
        protected virtual bool OnClickOverride(GameObject go)
        {
            return true;
        }

        /// <summary>
        /// Makes the Result object of RetBuffer; popups with their own Result return it here.
        /// </summary>
        protected virtual Result AllocResultType()
        {
            return new Result();
        }
    }
}
