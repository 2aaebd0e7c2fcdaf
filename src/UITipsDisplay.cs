/*
 * Makes a button show a fixed help message. Awake reads the button and the tip type from a sibling
 * XDataUITipsDisplay and hooks the button's click. The click looks up the type's UI string and
 * shows it in the message panel.
 */
using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.UIScript;
using PlayerUIManager;

/// <summary>
/// 点击按钮显示提示信息
/// </summary>
public class UITipsDisplay : MonoBehaviour
{
    private GameObject mButton;
    private UITipsTypeDefine mType;

    void Awake()
    {
        XDataUITipsDisplay uiParams = GetComponent<XDataUITipsDisplay>();

        if (uiParams != null)
        {
            this.enabled = uiParams.enabled;
            this.mButton = uiParams.button;
            this.mType = uiParams.type;
        }

        Init();
    }

    void Init()
    {
        InitListener();
    }

    void InitListener()
    {
        // With no button assigned, no click handler is set. Assigning onClick replaces any handler
        // already on that button's listener.
        if (mButton)
        {
            UIEventListener.Get(mButton).onClick = OnClickTips;
        }
    }

    void OnClickTips(GameObject go)
    {
        string content = GetTipsContent(mType);
        UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(content, MessageTipType.Long);
    }

    public static string GetTipsContent(UITipsTypeDefine type)
    {
        int stringId = 0;

        //通过类型获得固定的字符串ID
        switch (type)
        {
            case UITipsTypeDefine.UIType1:
                stringId = 3013;
                break;
            default:
                break;
        }

        return UIStringHelper.GetUIStringInfo(stringId);
    }

}
