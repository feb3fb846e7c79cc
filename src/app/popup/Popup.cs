using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.based;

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
        /// The open popups, the last on top.
        /// </summary>
        private static readonly List<Popup> Opened = new List<Popup>();

        private static bool Active_ = true;

        /// <summary>
        /// False while popups are held back (during a play): popups opened meanwhile stay out of
        /// sight until it is true again.
        /// </summary>
        public static bool Active
        {
            get { return Active_; }
            set
            {
                Active_ = value;
                if (value)
                {
                    foreach (Popup popup in Opened)
                    {
                        if (popup)
                        {
                            popup.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The top-most open popup, which takes the back key.
        /// </summary>
        public static Popup Focused
        {
            get { return 0 < Opened.Count ? Opened[Opened.Count - 1] : null; }
        }

        /// <summary>
        /// Builds the popup prefab Resources/Prefabs/&lt;prefabName&gt; over every scene; it stays
        /// open across scene changes.
        /// </summary>
        public static Popup Open(string prefabName, Params param, OnResultCallback callback = null)
        {
            return Build(prefabName, param, callback, ViewControl.MainCam.transform);
        }

        /// <summary>
        /// Opens a popup that belongs to the current scene: it is destroyed, without a callback,
        /// once the scene's root is gone.
        /// </summary>
        public static Popup OpenByScene(string prefabName, Params param, OnResultCallback callback = null)
        {
            // It is not put under the scene's root, which a popup that hides the scene hides too.
            var popup = Build(prefabName, param, callback, ViewControl.MainCam.transform);
            CoroutineTaskManager.AddTask(RemoveWithScene(popup, SceneControl.SceneObject));
            return popup;
        }

        private static IEnumerator RemoveWithScene(Popup popup, GameObject scene)
        {
            while (scene && Opened.Contains(popup))
            {
                yield return null;
            }
            if (Opened.Contains(popup))
            {
                popup.Remove();
            }
        }

        /// <summary>
        /// The top-most open popup built from that prefab, or null.
        /// </summary>
        public static Popup Get(string prefabName)
        {
            for (int i = Opened.Count - 1; 0 <= i; i--)
            {
                if (Opened[i].PrefabName == prefabName)
                {
                    return Opened[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Forgets every popup, as at the start: their objects are gone with the old UI.
        /// </summary>
        public static void ClearEnv()
        {
            Opened.Clear();
            Active_ = true;
        }

        /// <summary>
        /// Destroys every open popup without calling back, and gives back the scene and the
        /// screen they held.
        /// </summary>
        public static void Purge()
        {
            while (0 < Opened.Count)
            {
                Opened[Opened.Count - 1].Remove();
            }
        }

        private static Popup Build(string prefabName, Params param, OnResultCallback callback, Transform parent)
        {
            var go = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/" + prefabName));
            go.name = prefabName;
            go.transform.parent = parent;

            var popup = go.GetComponent<Popup>();
            popup.PrefabName = prefabName;
            popup.Callback = callback;
            popup.ParamBuffer = param;
            popup.RetBuffer = popup.AllocResultType();

            Opened.Add(popup);
            if (Opened.Count == 1)
            {
                BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCREEN_LOCKED_POPUP, true);
            }
            if (param.isInvisibleScene)
            {
                BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCENE_HIDE, true);
            }
            if (!Active)
            {
                go.SetActive(false);
            }

            popup.OnStart();
            popup.Apply(param);
            popup.OnBuild();
            popup.Show();
            return popup;
        }

        private string PrefabName;
        private OnResultCallback Callback;
        private bool BtnOkEnable_ = true;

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
            get { return Icon.spriteName; }
        }

        public string TitleText
        {
            get { return TitleLabel.text; }
        }

        public bool BtnOkEnable
        {
            get { return BtnOkEnable_; }
            set
            {
                BtnOkEnable_ = value;
                BtnOkAsCommon.IsEnable = value;
            }
        }

        public bool BtnOkVisible
        {
            set { BtnOkBase.gameObject.SetActive(value); }
        }

        public bool BtnCancelVisible
        {
            set { BtnCancelBase.gameObject.SetActive(value); }
        }

        /// <summary>
        /// Copies the texts of the Params to the parts that the prefab has. The message goes to
        /// the first label under MessageBase; a message list fills its labels in order.
        /// </summary>
        private void Apply(Params param)
        {
            if (param.icon != null && Icon)
            {
                Icon.spriteName = param.icon;
            }
            if (param.title != null && TitleLabel)
            {
                TitleLabel.text = param.title;
            }
            if (UICache.IsValid(MessageBase))
            {
                UILabel[] labels = MessageBase.gameObject.GetComponentsInChildren<UILabel>();
                string[] texts = param.messageList ?? (param.message != null ? new string[] { param.message } : new string[0]);
                for (int i = 0; i < texts.Length && i < labels.Length; i++)
                {
                    labels[i].text = texts[i];
                }
            }
            if (param.btnOkText != null && BtnOkAsCommon)
            {
                BtnOkAsCommon.Text = param.btnOkText;
            }
            if (param.btnCancelText != null && BtnCancelLabel)
            {
                BtnCancelLabel.text = param.btnCancelText;
            }
        }

        public void Show()
        {
            transform.ShowTransform();
        }

        public void Hide()
        {
            transform.HideTransform();
        }

        /// <summary>
        /// Closes the popup and calls back with RetBuffer.
        /// </summary>
        public void Close()
        {
            if (Opened.Contains(this))
            {
                Remove();
                if (Callback != null)
                {
                    Callback(this, RetBuffer);
                }
            }
        }

        private void Remove()
        {
            Opened.Remove(this);
            if (ParamBuffer.isInvisibleScene)
            {
                BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCENE_SHOW, true);
            }
            if (Opened.Count == 0)
            {
                BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCREEN_LOCKED_POPUP, false);
            }
            OnClose();
            Destroy(gameObject);
        }

        /// <summary>
        /// The back key: OK or cancel as backBtnIsOk says, unless backBtnLock holds it.
        /// </summary>
        public virtual void OnBack()
        {
            if (!ParamBuffer.backBtnLock)
            {
                OnButton(null, ParamBuffer.backBtnIsOk, DefaultSoundClose);
            }
        }

        // Button messages of the prefab's BtnOk and BtnCancel.
        private void OnOk(GameObject go)
        {
            OnButton(go, true, DefaultSoundDecide);
        }

        private void OnCancel(GameObject go)
        {
            OnButton(go, false, DefaultSoundCancel);
        }

        private void OnButton(GameObject go, bool isOk, string sound)
        {
            if (OnClickOverride(go))
            {
                SoundFx.Play(sound);
                RetBuffer.isOk = isOk;
                RetBuffer.isUserAction = true;
                Close();
            }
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
