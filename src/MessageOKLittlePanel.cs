/*
 * A small OK dialog. Awake wires the button to OnClickOK and hides the panel. ShowMessage writes
 * the same text into both labels, keeps an optional callback and shows the panel. On OK, the
 * callback runs and then the panel hides.
 */
using System;
using UnityEngine;

/// <summary>
/// 小弹出窗口
/// </summary>
public class MessageOKLittlePanel : NGUIBasePanel
{
    private Action _callBack;
    #region 构造

    protected override void Awake()
    {
        base.Awake();

        UIHelper.Register(this.GetObj("Animation/Content/Button")).onClick = this.OnClickOK;

        this.Hide();
    }

    #endregion

    /// <summary>
    /// OK弹窗信息
    /// </summary>
    /// <param name="msg"></param>
    public void ShowMessage(string msg)
    {
        ShowMessage(msg, null);
    }

    public void ShowMessage(string msg, Action callBack)
    {
        this.GetWidget<UILabel>("Animation/Content/Label").text = msg;
        this.GetWidget<UILabel>("Animation/Content/Label2").text = msg;
        // Replaces any earlier callback. A null callback means OK only hides the panel.
        _callBack = callBack;
        Show();
    }

    void OnClickOK(GameObject go)
    {
        if (_callBack != null)
            _callBack();

        Hide();
    }
}
