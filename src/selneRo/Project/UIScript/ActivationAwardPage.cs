/*
 * Runs a page for redeeming an activation code, using the states None, Input and ShowResult.
 * Enabling enters Input, disabling returns to None, and submitting a non-empty code sends it to
 * PackageAwardSystem. The NotifyActivationGiftResult event switches the page to ShowResult, which
 * fills the title and gift list from the award system. Confirm goes back to Input. ChangeState
 * runs the exit hook of the old state, then the enter hook of the new one.
 */
using UnityEngine;
using selneRo.DataManager.UIString;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.DataManager.Others;
using xGameUtility;

namespace selneRo.Project.UIScript
{
	public class ActivationAwardPage : MonoBehaviour
	{
		public enum PageState
		{
			None,
			Input,
			ShowResult,
		}	

		public GameObject objInputPage;
		public GameObject objShowResultPage;
		public UIInput codeInput;
		public UILabel lbGiftTitle;
		public Transform itemRoot;
		public GameObject objConfirmButton;
		
		/// <summary>
		/// Starts as None, the first enum value. The first OnEnable therefore exits None, which
		/// does nothing, and enters Input.
		/// </summary>
		private PageState mCurPageState;
		private DragPanelManager _dragPanelMgr;
		
		private void Awake()
		{
			XDataActivationAwardPage data = GetComponent<XDataActivationAwardPage>();

			if (data != null)
			{ 
				this.enabled = data.enabled;
				objInputPage = data.objInputPage;
				objShowResultPage = data.objShowResultPage;
				codeInput = data.codeInput;
				lbGiftTitle = data.lbGiftTitle;
				itemRoot = data.itemRoot;
				objConfirmButton = data.objConfirmButton;
			}

			// Registered in Awake and removed only in OnDestroy, so a result event changes the
			// page state even while the component is disabled.
			TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyActivationGiftResult, NotifyGotActivationGift);
			InitComponent();
		}

		private void InitComponent()
		{
			_dragPanelMgr = new DragPanelManager(itemRoot);
			if (codeInput != null)
				EventDelegate.Add(codeInput.onSubmit, OnInputSubmit);

			if (objConfirmButton)
			{
				UIEventListener.Get(objConfirmButton).onClick = OnClickConfirm;
			}
		}

		private void OnEnable()
		{
			ChangeState(PageState.Input);
		}

		private void OnDisable()
		{
			ChangeState(PageState.None);
		}

		private void OnDestroy()
		{
			TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyActivationGiftResult, NotifyGotActivationGift);
		}

		private void OnEnterState(PageState pageState)
		{
			switch(pageState)
			{
			case PageState.None:
				break;
			case PageState.Input:
				if (objInputPage)
				{
					objInputPage.SetActive(true);
				}

				if (codeInput)
				{
					// Clears any earlier code and focuses the field for typing.
					codeInput.value = string.Empty;
					codeInput.isSelected = true;
				}
				break;
			case PageState.ShowResult:
				if (objShowResultPage)
				{
					objShowResultPage.SetActive(true);
				}

				UpdateGiftContent();
				break;
			}
		}

		private void OnExitState(PageState pageState)
		{
			switch(pageState)
			{
			case PageState.None:
				break;
			case PageState.Input:
				if (objInputPage)
				{
					objInputPage.SetActive(false);
				}

				if (codeInput)
				{
					codeInput.isSelected = false;
				}
				break;
			case PageState.ShowResult:
				if (objShowResultPage)
				{
					objShowResultPage.SetActive(false);
				}
				break;
			}
		}

		/// <summary>
		/// Example: going from Input to ShowResult hides the input page, deselects the field, shows
		/// the result page and fills the gifts. Asking for the current state again does nothing, so
		/// a second result event while already showing results does not refresh the list.
		/// </summary>
		private void ChangeState(PageState pageState)
		{
			if (pageState == mCurPageState)
				return;

			OnExitState(mCurPageState);
			OnEnterState(pageState);
			mCurPageState = pageState;
		}

		private void OnInputSubmit()
		{
			if (codeInput != null && CheckInput(codeInput.value))
			{
				TSingleton<PackageAwardSystem>.GetInstance().RequestGetActivationCodeAward(codeInput.value);
			}
		}

		/// <summary>
		/// Only null or empty input is rejected. A code made only of spaces is still sent.
		/// </summary>
		private bool CheckInput(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return false;
			}

			return true;
		}

		private void NotifyGotActivationGift(object param)
		{
			ChangeState(PageState.ShowResult);
		}

		private void UpdateGiftContent()
		{
			if (lbGiftTitle)
			{
				lbGiftTitle.text = TSingleton<PackageAwardSystem>.GetInstance().ActivationGiftTitle;
			}

			_dragPanelMgr.UpdateItems("ActivationGiftItem", TSingleton<PackageAwardSystem>.GetInstance().ActivationGiftList);
			// Resets the scroll position after refilling, so the new gift list is viewed from its
			// start.
			_dragPanelMgr.ResetPanelPosition();
		}

		private void OnClickConfirm(GameObject go)
		{
			ChangeState(PageState.Input);
		}
	}
}
