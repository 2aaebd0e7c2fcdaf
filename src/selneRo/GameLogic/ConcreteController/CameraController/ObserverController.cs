/*
 * Drives the spectator camera's focus on living main-role characters. FocusTo only raises a focus
 * request event, and the focused character is recorded later, when the camera answers with its
 * focus-done event in _OnSetFocusToActorDone. FocusNext and BindToDefaultCharactor pick their
 * targets from the character manager, and Update cycles the focus on a timer while AutoFocus is
 * on. AutoFocus and FreeCamera exclude each other, and FreeCamera turns the bind controller passed
 * to Init on or off, so Init must run first for that toggle to reach the binding.
 */
using System.Collections.Generic;
using selneRo;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.Utility;
using xGameData;
using xGameData.Charactor;
using xGameUtility;

namespace selneRo.GameLogic.ConcreteController.CameraController
{
	public class ObserverController : TSingleton<ObserverController>, System.IDisposable
	{
		private BindController						m_bindCtrl;
		/// <summary>
		/// Set only by the focus-done event or cleared by Init, so it holds the last confirmed
		/// focus, not the last request.
		/// </summary>
		private DynamicCharactor					m_curFocusChar;
		private int									m_iCurrentTeamID = 0;
		private bool								m_bEnableFOW;
		private bool								m_bAutoFocus;
		private static float						s_fTimeAutoFocus = 15f;
		/// <summary>
		/// Seconds gathered toward the next automatic FocusNext; it is reset when AutoFocus is
		/// switched on and after each automatic switch.
		/// </summary>
		private float								m_AutoFocusTime;
		private bool								m_bFreeCamera;

		List<DynamicCharactor> tmpTargetlist = new List<DynamicCharactor> ();
		List<DynamicCharactor> m_tempCharList = new List<DynamicCharactor> ();

		#region SINGLETON NEW WAY
		public static ObserverController instance
		{
			get {return GetInstance();}
		}
		#endregion

		#region IDisposable Members
		
		public void Dispose()
		{
		}

		#endregion
		
		public DynamicCharactor CurrentFocusActor()
		{
			return m_curFocusChar;
		}
		public int CurrentTeamID()
		{
			return m_iCurrentTeamID;
		}
		public void CurrentTeamID(int iTeamID)
		{
			m_iCurrentTeamID = iTeamID;
		}

		public void FocusNext()
		{
			tmpTargetlist.Clear ();
			DynamicCharactorMgr mgr = DynamicCharactorMgr.GetInstance ();
			mgr.GetActorByFilterFun ((DynamicCharactor charactor) => {
				if (!charactor.Alive.Value)
					return false;
				if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MAIN)
					return true;
				return false;}, tmpTargetlist);
			if (tmpTargetlist.Count == 0)
				return;
			// Finds the current focus and steps one past it, and the modulo wraps around. With
			// three targets and the focus at index 2, index becomes 3 and 3 % 3 picks index 0. If
			// the focus is null or not in the list, the loop ends at Count and the first target is
			// chosen.
			int index=0;
			for (; index<tmpTargetlist.Count; ++index) 
			{
				if(m_curFocusChar == tmpTargetlist[index])
				{
					index++;
					break;
				}
			}
			DynamicCharactor c = tmpTargetlist[index % tmpTargetlist.Count];
			FocusTo(c);
		}

		public void Init(BindController bindctrl)
		{
			m_bindCtrl = bindctrl;

			// Removing before adding keeps a single registration when Init runs more than once.
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR_DONE, _OnSetFocusToActorDone);
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR_DONE, _OnSetFocusToActorDone);

			m_bAutoFocus = false;
			m_bFreeCamera = false;
			m_curFocusChar = null;
		}

		private void _OnSetFocusToActorDone(object raiser, System.EventArgs e)
		{
			m_curFocusChar = raiser as DynamicCharactor;

			// Any confirmed focus leaves free-camera mode, which turns the bind controller back
			// on.
			FreeCamera = false;
			if(m_curFocusChar != null)
			{
			}
		}

		public void Update(float ftimepass)
		{
			if(AutoFocus)
			{
				m_AutoFocusTime += ftimepass;
				// The timer restarts at zero rather than keeping the overshoot, so with the
				// 15-second period a frame that ends at 15.2 s loses the extra 0.2 s.
				if(m_AutoFocusTime >= s_fTimeAutoFocus)
				{
					FocusNext();
					m_AutoFocusTime = 0;
				}
			}
		}

		public void BindToDefaultCharactor()
		{
			tmpTargetlist.Clear ();
			DynamicCharactorMgr mgr = DynamicCharactorMgr.GetInstance ();
			mgr.GetActorByFilterFun ((DynamicCharactor charactor) => {
				if (!charactor.Alive.Value)
					return false;
				if (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MAIN)
					return true;
				return false;}, tmpTargetlist);
			if (tmpTargetlist.Count>0) {
				FocusTo(tmpTargetlist[0]);
			}
		}
		#region FLAGS
		public bool EnableFOW
		{
			get
			{
				return m_bEnableFOW;
			}

			set
			{
				m_bEnableFOW = value;
			}
		}
		public bool AutoFocus
		{
			get
			{
				return m_bAutoFocus;
			}

			set
			{
				m_bAutoFocus = value;

				// Turning auto focus on restarts the period and leaves free-camera mode; turning
				// it off changes nothing else.
				if(m_bAutoFocus)
				{
					m_AutoFocusTime = 0f;
					FreeCamera = false;
				}
			}
		}
		
		public bool FreeCamera
		{
			get
			{
				return m_bFreeCamera;
			}
			
			set
			{
				m_bFreeCamera = value;

				if(!m_bFreeCamera)
				{
					if(null != m_bindCtrl)
					{
						m_bindCtrl.enabled = true;
					}
				}
				else
				{
					// Writes the field directly, so the AutoFocus setter's timer reset does not
					// run here.
					m_bAutoFocus = false;

					if(null != m_bindCtrl)
					{
						m_bindCtrl.enabled = false;
					}
				}
			}
		}
		#endregion

		public void FocusTo(DynamicCharactor c)
		{
			// Only raises the request; the current focus changes when the focus-done event comes
			// back.
			TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR, c, null);
		}
		
		public void GetTeamInfo(int iTeamID, ref STeamInfo teaminfo)
		{
		}

		public void RequestJoinRoom(int iRoomID)
		{
		}
	}
}
