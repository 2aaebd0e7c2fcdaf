/*
 * Extends the base message dialog with a cancel button. Every ShowMessage variant records which
 * cancel callback, if any, belongs to the message being shown. A cancel click restores the default
 * button texts, hides the dialog and then runs that callback. Awake runs the base setup, takes the
 * cancel button and its label from an XDataMessageCheckPanel when present, and only then registers
 * the click handler. The button field is private and not serialized, so it can only come from that
 * component.
 */
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.DataManager.UIString;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.UIScript;
using selneRo.GameLogic.Others.WeekFree;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Helper;
using xGameEngine.Audio;

public class MessageCheckPanel : BaseMessage
{
    #region 方法
    #region Public
    protected override void Awake()
    {
        base.Awake();
        XDataMessageCheckPanel component = GetComponent<XDataMessageCheckPanel>();
        if (component != null)
        {
            this.enabled = component.enabled;

            ButtonCancel = component.ButtonCancel;
            lbCancel = component.CancelLabel;
        }
        _Init();
    }
    #endregion

    #region 逻辑
    /// <summary>
    /// 初始化
    /// </summary>
    private void _Init()
    {
        UIHelper.Register(ButtonCancel).onClick = OnClickCancel;
    }
    #endregion

    #region 显示

    public void ShowMessage(string msg, OnClickHandler okCallBack, MessageTipType type = MessageTipType.Default)
    {
        // Clearing the field stops a cancel callback left over from an earlier message from firing
        // for this one.
        mCancelCallBack = null;
        base.ShowMessage(msg, okCallBack, type);
    }
    
    public void ShowMessage(string msg, OnClickHandler okCallBack, OnClickHandler cancelCallBack, MessageTipType type = MessageTipType.Default)
    {
        mCancelCallBack = cancelCallBack;
        base.ShowMessage(msg, okCallBack, type);
    }

    /// <summary>
    /// 显示特殊格式消息
    /// </summary>
    public void ShowSpecialMessage(string msg, OnClickHandler okCallBack, OnClickHandler cancelCallBack)
    {
        // The special-format path builds its dictionary from the message with the base helper. It
        // shows the message through the base overload with only the OK callback, since cancel is
        // handled in this class.
        mCancelCallBack = cancelCallBack;
        Dictionary<int, string> dicModel = GetSpecialCharDictionary(msg);
        ShowSpecialMessage(msg, dicModel, okCallBack);
    }

    public void ShowMessage(string msg,string okText,string cancelText,OnClickHandler okCallBack, OnClickHandler cancelCallBack, MessageTipType type = MessageTipType.Default)
    {
        // This class undoes custom button texts only in _Reset, which runs on a cancel click.
        if (lbOK != null)
        {
            lbOK.text = okText;
        }

        if (lbCancel != null)
        {
            lbCancel.text = cancelText;
        }
            
        ShowMessage(msg, okCallBack,cancelCallBack, type);
    }
    private void _Reset()
    {
        // The same data variable is reused for both lookups through ref, and each label changes
        // only when its lookup leaves data non-null.
        UIStringData data = null;
        if (lbOK != null)
        {
            UIStringDataManager.Instance.GetData(UIStringGroupDefine.MESSAGEOKIDENTIFYID, ref data);
            if (data != null)
            {
                lbOK.text = data.Content;
            }
        }

        if (lbCancel != null)
        {
            UIStringDataManager.Instance.GetData(UIStringGroupDefine.MESSAGECANCELIDENTIFYID, ref data);
            if (data != null)
            {
                lbCancel.text = data.Content;
            }
        }
    }
    #endregion


    #endregion

    #region 响应

    /// <summary>
    /// The dialog resets and hides before the callback runs, so the callback may show a new
    /// message.
    /// </summary>
    private void OnClickCancel(GameObject go)
    {
        // Reading the field first keeps the callback of the message being dismissed, even if the
        // field changes during _Reset or Hide.
        OnClickHandler cancelCallBack = mCancelCallBack;
        _Reset();
        Hide();

        if (cancelCallBack != null)
        {
            cancelCallBack();
        }
    }

    #endregion
    #region 属性

    #region 组件
    private GameObject ButtonCancel;
    #endregion

    #region 数据

    #endregion

    #region 状态


    #endregion
    #endregion

    #region 内部成员
    /// <summary>
    /// Null means a cancel click only resets and hides the dialog.
    /// </summary>
    private OnClickHandler mCancelCallBack;
    
    private UILabel lbCancel;

    #endregion
}
