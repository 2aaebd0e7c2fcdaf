/*
 * Switches the gem screen between its equip, fusion and polish sub-panels, driven by three menu
 * buttons and a return button. SetState hides the panel of the current page and shows the panel of
 * the new one. If the manage panel holds unsaved temporary equips, switching away or returning
 * first opens a confirm dialog: OK saves the page changes, Cancel discards them, and the stored
 * purpose then decides whether to return or switch to the stored page. Hiding discards such
 * changes and moves to no page.
 */
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.UIScript;

public class GemMainPanel : NGUIBasePanel 
{
	/// <summary>
	/// Records why the save dialog was opened, so _OnClickOK and _OnClickCancel know how to
	/// continue after saving or discarding.
	/// </summary>
	public enum SaveMessageType
	{
		Return,
		Switch,
		Hide,
	}

	/// <summary>
	/// Prefab paths passed to GetPanel to reach each sub-page's panel.
	/// </summary>
	public static string ManagePrefab = "UIPrefab/MainInterface/Gem/GemManagePanel";
	public static string FusionPrefab = "UIPrefab/MainInterface/Gem/GemFusionPanel";
	public static string PolishPrefab = "UIPrefab/MainInterface/Gem/GemPolishPanel";

	private List<CommonHighLight> mMenuItemsList;
	private bool _bShowCheck = false;
	private Animation mMenuAnimation;

    /// <summary>
    /// Set after the first Show, so child lookups and button hookups run once.
    /// </summary>
    private bool _bInit = false;

	#region override function
    // buttons
    private GameObject btnEquip;
    private GameObject btnFusion;
    private GameObject btnPolish;

    /// <summary>
    /// Page whose panel is shown now; None before the first Show and after Hide.
    /// </summary>
    GemPage CurrentPage = GemPage.None;
    /// <summary>
    /// Destination held while the save dialog is open, applied once the player answers.
    /// </summary>
    GemPage SwitchPage = GemPage.None;
    private SaveMessageType CurrentSaveMsgType;

    /// <summary>
    /// Collects a CommonHighLight for each editor menu item, adding one where it is missing; list
    /// order gives the indices used by _SetMenuItemState.
    /// </summary>
    protected override void Awake()
    {
        // init editor's info
        XDataGemMainPanel temp = this.GetComponent<XDataGemMainPanel>();
        if (temp != null)
        {
            this.enabled = temp.enabled;

            mMenuItemsList = new List<CommonHighLight>();
            int menuCount = temp.MenuItemsList.Count;
            for (int i = 0; i < menuCount; i++)
            {
                CommonHighLight highLiht = temp.MenuItemsList[i].gameObject.GetComponent<CommonHighLight>();
                if (highLiht == null)
                {
                    highLiht = temp.MenuItemsList[i].gameObject.AddComponent<CommonHighLight>();
                }
                mMenuItemsList.Add(highLiht);
            }
        }

        base.Awake();
    }

    /// <summary>
    /// Every Show opens the equip page, starting from None after a previous Hide.
    /// </summary>
    public override void Show()
    {
        base.Show();

        if (!_bInit)
        {
            _Init();
        }
        _InitWhenShow();
    }

    public override bool Hide()
    {
        _ResetWhenHide();
        return base.Hide();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// With unsaved changes, the return itself happens later in the OK or Cancel handler.
    /// </summary>
    private void _OnClickReturn(GameObject go)
    {
        if (IsShowSaveSetting())
        {
            this.CurrentSaveMsgType = SaveMessageType.Return;
            PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(UIHelper.getString(317), _OnClickOK, _OnClickCancel, MessageTipType.Default);
        }
        else
        {
            OnReturn();
        }
    }

    private void _ShowWarnWhenSwitch()
    {
        if (IsShowSaveSetting())
        {
            this.CurrentSaveMsgType = SaveMessageType.Switch;
            PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(UIHelper.getString(317), _OnClickOK, _OnClickCancel, MessageTipType.Default);
        }
    }

    /// <summary>
    /// True only when the singleton holds a temp equip array and the manage panel reports an
    /// equipped gem.
    /// </summary>
    private bool IsShowSaveSetting()
    {
        if (TSingleton<InscriptionSystem>.GetInstance().TempEquipInscriptionArray != null
            && PlayerUIManager.UIManager.Instance.GetPanel<GemManagePanel>(string.Empty).IsEquipGem())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Saves the manage panel's current page before finishing the action that opened the dialog.
    /// </summary>
    private void _OnClickOK()
    {
        TSingleton<InscriptionSystem>.GetInstance().ConfirmInscriptionPageModify(PlayerUIManager.UIManager.Instance.GetPanel<GemManagePanel>(string.Empty).CurrentGemPageID);
        if (this.CurrentSaveMsgType == SaveMessageType.Return)
        {
            OnReturn();
        }
        else if (this.CurrentSaveMsgType == SaveMessageType.Switch)
        {
            SetState(this.SwitchPage);
        }

    }

    private void _OnClickCancel()
    {
        TSingleton<InscriptionSystem>.GetInstance().CancelInscriptionPageModify(PlayerUIManager.UIManager.Instance.GetPanel<GemManagePanel>(string.Empty).CurrentGemPageID);
        if (this.CurrentSaveMsgType == SaveMessageType.Return)
        {
            OnReturn();
        }
        else if (this.CurrentSaveMsgType == SaveMessageType.Switch)
        {
            SetState(this.SwitchPage);
        }
    }
    #endregion

    #region UI Init
    private void _InitWhenShow()
    {
        _ClickFirstItem();
    }

    /// <summary>
    /// Discards unsaved equip changes without asking. SetState(None) then hides the current
    /// sub-panel, so the next Show can move to the equip page again.
    /// </summary>
    private void _ResetWhenHide()
    {
        if (PlayerUIManager.UIManager.Instance.GetPanel<GemManagePanel>(string.Empty).IsEquipGem())
        {
            TSingleton<InscriptionSystem>.GetInstance().CancelInscriptionPageModify(PlayerUIManager.UIManager.Instance.GetPanel<GemManagePanel>(string.Empty).CurrentGemPageID);
        }

        SetState(GemPage.None);
    }

    private void _Init()
    {
        _InitComponent();

        _bInit = true;
    }

    
    /// <summary>
    /// Binding with = replaces any earlier click handler on these buttons; the paths must match the
    /// prefab's hierarchy.
    /// </summary>
    private void _InitComponent()
    {
        Transform trans = this.transform;
        btnEquip = trans.Find("Anchor_Left/Menu/Button_Equip").gameObject;
        UIEventListener.Get(btnEquip).onClick = _OnSelectMenuItem;
        btnFusion = trans.Find("Anchor_Left/Menu/Button_Fusion").gameObject;
        UIEventListener.Get(btnFusion).onClick = _OnSelectMenuItem;
        btnPolish = trans.Find("Anchor_Left/Menu/Button_Polish").gameObject;
        UIEventListener.Get(btnPolish).onClick = _OnSelectMenuItem;

		GameObject returnGO = trans.Find("Anchor_TopRight/Button_Return").gameObject;
		if(returnGO != null)
		{
			UIEventListener.Get(returnGO).onClick = _OnClickReturn;
		}


		mMenuAnimation = trans.Find("Anchor_Left/Menu").animation;
    }

	private void _ClickFirstItem()
	{
		_OnSelectMenuItem(btnEquip);
	}


	/// <summary>
	/// Equip opens without a check. Fusion and Polish first check for unsaved equip changes; when
	/// there are some, the page switch waits for the dialog while the menu highlight moves at once.
	/// </summary>
	private void _OnSelectMenuItem(GameObject go)
	{
		if (go == btnEquip)
		{
            SetState(GemPage.Equip);
			_SetMenuItemState(0);
		}
		else if (go == btnFusion)
		{
            if (IsShowSaveSetting())
            {
                this.SwitchPage = GemPage.Fusion;
                _ShowWarnWhenSwitch();
            }
            else
            {
                SetState(GemPage.Fusion);
            }
            _SetMenuItemState(1);
		}
		else if (go == btnPolish)
		{
            if (IsShowSaveSetting())
            {
                this.SwitchPage = GemPage.Polish;
                _ShowWarnWhenSwitch();
            }
            else
            {
                SetState(GemPage.Polish);
            }
            _SetMenuItemState(2);
		}
	}

	/// <summary>
	/// Out-of-range indices and a missing list are ignored; 0, 1 and 2 stand for Equip, Fusion and
	/// Polish.
	/// </summary>
	private void _SetMenuItemState(int index)
	{
		if(mMenuItemsList != null && mMenuItemsList.Count > index && index >= 0) 
		{
			mMenuItemsList[index].IsSelected = true;
		}
	}

    /// <summary>
    /// On the equip page with an equipped gem, the manage panel handles the return itself;
    /// otherwise the game leaves through the state given by GemPanelJumpMgr.
    /// </summary>
    private void OnReturn()
    {
        switch (CurrentPage)
        {
            case GemPage.Equip:
                {
                    if (PlayerUIManager.UIManager.Instance.GetPanel<GemManagePanel>(string.Empty).IsEquipGem())
                    {
                        PlayerUIManager.UIManager.Instance.GetPanel<GemManagePanel>(ManagePrefab).OnReturn();
                    }
                    else
                    {
						TSingleton<GameStateManager>.GetInstance().ChangeState(TSingleton<GemPanelJumpMgr>.GetInstance().QuitJumpState);
                    }
                }
                break;
            default:
                {
					TSingleton<GameStateManager>.GetInstance().ChangeState(TSingleton<GemPanelJumpMgr>.GetInstance().QuitJumpState);
                }
                break;
        }
    }

    /// <summary>
    /// Setting the same page does nothing. Otherwise the old page's panel is hidden before the new
    /// one is shown; for example, Equip to Fusion hides GemManagePanel, then shows GemFusionPanel.
    /// None has no case, so moving to or from it hides or shows only one side.
    /// </summary>
    public void SetState(GemPage page)
    {
        if (CurrentPage == page)
        {
            return;
        }
        var targetState = page;
        _OnExit(CurrentPage);
        _OnEnter(targetState);
        CurrentPage = targetState;
    }

    private void _OnEnter(GemPage state)
    {
        GemPage e = state;
        switch (e)
        {
            case GemPage.Equip:
                PlayerUIManager.UIManager.Instance.GetPanel<GemManagePanel>(ManagePrefab).Show();
                break;

            case GemPage.Fusion:
                PlayerUIManager.UIManager.Instance.GetPanel<GemFusionPanel>(FusionPrefab).Show();
                break;

            case GemPage.Polish:
                PlayerUIManager.UIManager.Instance.GetPanel<GemPolishPanel>(PolishPrefab).Show();
                break;
        }
    }

    private void _OnExit(GemPage state)
    {
        GemPage e = state;
        switch (e)
        {
            case GemPage.Equip:
                PlayerUIManager.UIManager.Instance.GetPanel<GemManagePanel>(ManagePrefab).Hide();
                break;

            case GemPage.Fusion:
                PlayerUIManager.UIManager.Instance.GetPanel<GemFusionPanel>(FusionPrefab).Hide();
                break;

            case GemPage.Polish:
                PlayerUIManager.UIManager.Instance.GetPanel<GemPolishPanel>(PolishPrefab).Hide();
                break;
        }
    }

    #endregion
}
