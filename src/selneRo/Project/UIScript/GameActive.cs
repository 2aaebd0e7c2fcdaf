/*
 * A panel for entering and sending an activation code. Initialize finds the input and button,
 * binds the click, and subscribes to the active-result event; OnDestroy unsubscribes it. A click
 * rejects empty or over-long codes with a message, otherwise it shows the loading panel and raises
 * a request event carrying the code. The result handler always hides the loading panel; only code
 * 0 also closes this panel and shows a message.
 */
using UnityEngine;

using xGameUtility ;
using xGameData ;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.UILogic;


///<summary>
///玩法激活
///</summary>
namespace selneRo.Project.UIScript {
	public class GameActive : NGUIBasePanel
	{	
		private UIInput				_inputActive;
		
		private GameObject			_objBtnActive;

		protected override void Awake()
		{
			base.Awake();
		}
		
		public override void Show()
		{						
			base.Show();
		}

		public override  bool Hide()
		{
			base.Hide();
			// The base result is discarded, so callers always get true.
			return true;
		}
		
		protected override void OnDestroy()
		{
			_RemoveListener();
			base.OnDestroy();
		}
		
		protected override void Initialize()
		{
			_Init();
			_InitListener();
		}

		private void _Init()
		{
			Transform optrans = transform;
			_inputActive = optrans.Find( "InputActiveCode" ).GetComponent<UIInput>();
			_objBtnActive = optrans.Find( "Btn_Active" ).gameObject;

			UIEventListener.Get( _objBtnActive ).onClick = _OnClickActive;
		}

		private void _InitListener()
		{
			UILogicManager.GetInstance().AddEventListener( UILogicEventDefine.EUILogicEvent.eUILEvent_NotifyActiveResult, _OnNotifyActiveResult );
		}

		private void _RemoveListener()
		{
			// This must mirror _InitListener with the same handler, or the manager keeps a
			// reference to this destroyed panel.
			UILogicManager.GetInstance().RemoveEventListener( UILogicEventDefine.EUILogicEvent.eUILEvent_NotifyActiveResult, _OnNotifyActiveResult );
		}

		private void _OnClickActive( GameObject go )
		{
			if( string.Empty == _inputActive.value )
			{
				PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>( UIDefine.MessageOKPrefab).ShowMessage( UIHelper.getString(327) );
				
				return;
			}
			
			// The length is counted in UTF-16 units: 20 passes and 21 is rejected.
			if( _inputActive.value.Length > 20 )
			{
				PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage( UIHelper.getString(328) );
				return;
			}
			
			//此处发送网络消息
			PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>( UIDefine.LoadingPanelPrb).Show();
			// The loading panel stays up until _OnNotifyActiveResult arrives, because no other
			// path here hides it.
			TSingleton<UILogicManager>.GetInstance().RaiseUIEvent( UILogicEventDefine.EUILogicEvent.eUILEvent_RequestActiveCode, _inputActive.value ) ;
		}

		private void _OnNotifyActiveResult( object param )
		{
			Debug.Log( "_OnNotifyActiveResult:" + (int)param );
			PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>( UIDefine.LoadingPanelPrb).Hide();
			// param must be a boxed int; any other type throws InvalidCastException in the log
			// line above.
			int code = (int)param;
			switch( code )
			{
			// Any non-zero code only hides the loading panel, leaving this panel open with the
			// code still entered.
			case 0:
				Hide();
				PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>( UIDefine.MessageOKPrefab).ShowMessage( UIHelper.getString( 329 ) );
				break;
			}
		}
	}
}
