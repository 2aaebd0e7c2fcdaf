using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.UIScript;

/// <summary>
/// Message box with an OK button: the text shows on "Animation/Content/Label" and "Label2"
/// (Default) or "Label3" (Long); OK runs its callback and hides the box.
/// </summary>
public class BaseMessage : NGUIBasePanel
{
    protected UILabel lbOK;

    private UILabel mLabel1;
    private UILabel mLabel2;
    private UILabel mLabel3;
    private OnClickHandler mOkCallBack;

    protected override void Initialize()
    {
        base.Initialize();

        mLabel1 = GetWidget<UILabel>("Animation/Content/Label");
        mLabel2 = GetWidget<UILabel>("Animation/Content/Label2");
        mLabel3 = GetWidget<UILabel>("Animation/Content/Label3");
        lbOK = GetWidget<UILabel>("Animation/Content/Button/Label");
        UIHelper.Register(GetObj("Animation/Content/Button")).onClick = _OnClickOK;

        // The box starts hidden; ShowMessage opens it.
        base.Hide();
    }

    public void ShowMessage(string msg, OnClickHandler okCallBack, MessageTipType type)
    {
        if (type == MessageTipType.Long)
        {
            _SetLabel(mLabel1, false, null);
            _SetLabel(mLabel2, false, null);
            _SetLabel(mLabel3, true, msg);
        }
        else
        {
            _SetLabel(mLabel1, true, msg);
            _SetLabel(mLabel2, true, msg);
            _SetLabel(mLabel3, false, null);
        }

        mOkCallBack = okCallBack;
        Show();
    }

    /// <summary>
    /// A message holding special characters (currency icons of the font); specialChars maps their
    /// positions in msg to the characters.
    /// </summary>
    public void ShowSpecialMessage(string msg, Dictionary<int, string> specialChars, OnClickHandler okCallBack)
    {
        ShowMessage(msg, okCallBack, MessageTipType.Default);
    }

    /// <summary>
    /// Positions in msg of the special characters it holds.
    /// </summary>
    public Dictionary<int, string> GetSpecialCharDictionary(string msg)
    {
        Dictionary<int, string> dic = new Dictionary<int, string>();
        if (string.IsNullOrEmpty(msg))
        {
            return dic;
        }
        string special = SpecialCharDefine.LittleDiamondIcon;
        int index = msg.IndexOf(special);
        while (index >= 0)
        {
            dic[index] = special;
            index = msg.IndexOf(special, index + special.Length);
        }
        return dic;
    }

    private void _SetLabel(UILabel label, bool show, string text)
    {
        if (label == null)
        {
            return;
        }
        label.gameObject.SetActive(show);
        if (show)
        {
            label.text = text;
        }
    }

    /// <summary>
    /// The box hides before the callback runs, so the callback may open another message.
    /// </summary>
    private void _OnClickOK(GameObject go)
    {
        OnClickHandler okCallBack = mOkCallBack;
        Hide();
        if (okCallBack != null)
        {
            okCallBack();
        }
    }
}
