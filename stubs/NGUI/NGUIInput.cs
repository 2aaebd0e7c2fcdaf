// Stand-in for NGUI's touch dispatch (what UICamera does with a real touch), as the host runner's entry to click, press and type.
using UnityEngine;

/// <summary>
/// The host runner (stubs/Player) calls these as the player's finger and keyboard would act.
/// Each returns false when the object cannot take the input (null, inactive, a disabled
/// UIButton, or no UIInput for Type/Submit). The messages go to every script of the object, as
/// NGUI sends them: UIEventListener hands them to its onClick/onPress delegates, and scripts'
/// own OnClick()/OnPress(bool) methods get them too.
///
///   NGUIInput.Click(go)          OnPress(true), OnPress(false), OnClick()
///   NGUIInput.Press(go, down)    OnPress(down) (a long press is Press(go, true) ... Press(go, false))
///   NGUIInput.Type(go, text)     focuses the UIInput of go (or of a child) and types text into it:
///                                each character goes through its validation and characterLimit,
///                                then its value changes and onChange runs
///   NGUIInput.Submit(go)         the Return key: the UIInput's onSubmit runs
/// </summary>
public static class NGUIInput
{
    public static bool Click(GameObject go)
    {
        if (!Reachable(go))
        {
            return false;
        }
        Begin(go);
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        End();
        return true;
    }

    public static bool Press(GameObject go, bool pressed)
    {
        if (!Reachable(go))
        {
            return false;
        }
        Begin(go);
        Notify(go, "OnPress", pressed);
        End();
        return true;
    }

    public static bool Type(GameObject go, string text)
    {
        UIInput input = FindInput(go);
        if (input == null)
        {
            return false;
        }
        Begin(input.gameObject);
        Notify(input.gameObject, "OnPress", true);
        Notify(input.gameObject, "OnPress", false);
        input.isSelected = true;
        input.Type(text);
        End();
        return true;
    }

    public static bool Submit(GameObject go)
    {
        UIInput input = FindInput(go);
        if (input == null)
        {
            return false;
        }
        Begin(input.gameObject);
        input.Submit();
        End();
        return true;
    }

    static UIInput FindInput(GameObject go)
    {
        if (!Reachable(go))
        {
            return null;
        }
        UIInput input = go.GetComponent<UIInput>();
        if (input == null)
        {
            input = go.GetComponentInChildren<UIInput>();
        }
        return input != null && input.enabled ? input : null;
    }

    static bool Reachable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        UIButton button = go.GetComponent<UIButton>();
        return button == null || button.isEnabled;
    }

    static void Begin(GameObject go)
    {
        UICamera.currentTouch = new UICamera.MouseOrTouch();
        UICamera.currentTouch.current = go;
        UICamera.currentCamera = UICamera.FindCameraFor(go);
        UICamera.UsedTouch = true;
    }

    static void End()
    {
        UICamera.currentTouch = null;
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
