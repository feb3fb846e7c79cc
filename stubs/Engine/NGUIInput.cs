// Stand-in for NGUI's input parts (UICamera, UIButtonMessage, UIButtonColor, UICheckbox, UIInput): what a tap reaches.
using System;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The game's additions to NGUI: whether touches and the other events are processed at all.
    public static bool EnableProcessTouch = true;
    public static bool EnableProcessOthers = true;

    public bool allowMultiTouch = true;

    // What a touch does to the object under it: the message goes to the object's components.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj);
        }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    // When the message goes: on a click (the default), as the touch goes down, or as it comes up.
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
    }

    // The object that receives the message; its own object when null.
    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease))
        {
            Send();
        }
    }

    // The target gets functionName with the tapped object.
    private void Send()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        if (target == null)
        {
            target = gameObject;
        }
        target.SendMessage(functionName, gameObject);
    }
}

public class UIButtonColor : MonoBehaviour
{
}

public class UICheckbox : MonoBehaviour
{
    // The game's addition to NGUI: how the change came about, passed to the check-change message.
    [Flags]
    public enum FLAG
    {
        CLICK_UP = 1,
        CLICK_STEADY = 2,
    }

    // A change is sent to eventReceiver as functionName with the FLAG; a change made by code has no CLICK_UP.
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    // The checkboxes under it are one choice: checking one unchecks the others, and a tap does not uncheck it.
    public Transform radioButtonRoot;

    private bool mChecked;

    public bool isChecked
    {
        get { return mChecked; }
        set { Set(value, 0); }
    }

    void OnClick()
    {
        if (enabled && !(mChecked && radioButtonRoot != null))
        {
            Set(!mChecked, FLAG.CLICK_UP);
        }
    }

    private void Set(bool state, FLAG flag)
    {
        if (mChecked == state)
        {
            return;
        }
        if (state && radioButtonRoot != null)
        {
            foreach (UICheckbox other in radioButtonRoot.gameObject.GetComponentsInChildren<UICheckbox>())
            {
                if (other != this)
                {
                    other.Set(false, 0);
                }
            }
        }
        mChecked = state;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, flag);
        }
    }
}

public class UIInput : MonoBehaviour
{
    private string mText = "";
    // What the label under the field shows while it is empty.
    private string defaultText;

    // The text typed in; the host's type command or a test sets it, as the keyboard would, and the label under the
    // field shows it.
    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            UILabel label = gameObject.GetComponentsInChildren<UILabel>().FirstOrDefault();
            if (label != null)
            {
                defaultText = defaultText ?? label.text;
                label.text = mText == "" ? defaultText : mText;
            }
        }
    }
}
