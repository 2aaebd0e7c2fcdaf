// Stand-in for NGUI's UIInput: a text field holding its value, shown on its label, telling listeners of changes and submits.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum KeyboardType
    {
        Default,
        NumberPad,
    }

    public enum Validation
    {
        None,
        Integer,
        Alphanumeric,
    }

    [SerializeField] string mValue = "";
    [SerializeField] UILabel label = null;

    public KeyboardType keyboardType = KeyboardType.Default;
    public Validation validation = Validation.None;
    /// <summary>Most characters the player may type; 0 for no limit.</summary>
    public int characterLimit = 0;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mSelected;

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? "";
            if (mValue == text)
            {
                return;
            }
            mValue = text;
            if (label != null)
            {
                label.text = text;
            }
            if (NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
            {
                EventDelegate.Execute(onChange);
            }
        }
    }

    /// <summary>Whether the field has the keyboard focus.</summary>
    public bool isSelected
    {
        get { return mSelected; }
        set { mSelected = value; }
    }

    // a click or touch on the field gives it the focus
    void OnPress(bool isPressed)
    {
        if (isPressed && enabled)
        {
            isSelected = true;
        }
    }

    /// <summary>Adds typed text as the keyboard would: each character checked against the validation and the limit.</summary>
    internal void Type(string text)
    {
        string typed = mValue;
        foreach (char c in text ?? "")
        {
            if (characterLimit > 0 && typed.Length >= characterLimit)
            {
                break;
            }
            if (Accepts(typed, c))
            {
                typed += c;
            }
        }
        value = typed;
    }

    /// <summary>Sends the value as the Return key does.</summary>
    internal void Submit()
    {
        if (NGUITools.GetActive(this) && EventDelegate.IsValid(onSubmit))
        {
            EventDelegate.Execute(onSubmit);
        }
    }

    bool Accepts(string typed, char c)
    {
        switch (validation)
        {
            case Validation.Integer:
                return (c >= '0' && c <= '9') || (c == '-' && typed.Length == 0);
            case Validation.Alphanumeric:
                return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
            default:
                return true;
        }
    }
}
