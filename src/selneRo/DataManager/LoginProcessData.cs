/*
 * Tracks, for each login step, whether the server has reported success or failure, plus a separate
 * flag for the new-player course. Every result starts as WaitServerNotify. The server callback
 * OnServerNotifyLoginProcessResult replaces one result at a time, and ClearData puts all of them
 * back to waiting so the flow can run again. Outside code can only read the results; changes come
 * through internal members.
 */
using UnityEngine;
using selneRo;
using selneRo.Project.UIScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager.MissionData;
using selneRo.Project.Assets.Scripts.DataManager.RewardDataDefine;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.DataManager
{
	public class LoginProcessData
	{
		// 请求登录流程相关响应
		private LoginProcessResult mGameActiveRet;
		private LoginProcessResult mGameUpdateRet;
		private LoginProcessResult mCreateMasterRet;
		private LoginProcessResult mNewPlayerCourseRet;
		private LoginProcessResult mLoginNoticeRet;
		private LoginProcessResult mDailyRewardRet;
		private LoginProcessResult mServerListRet;
		private LoginProcessResult mSelectServerRet;
		private bool mFinishedNewPlayerCourse;
		public LoginProcessData(){
			ResetData();
		}
		public LoginProcessResult GameActiveRet{
			get{
				return mGameActiveRet;
			}
		}
		public LoginProcessResult GameUpdateRet{
			get{
				return mGameUpdateRet;
			}
		}
		public LoginProcessResult CreateMasterRet{
			get{
				return mCreateMasterRet;
			}
		}
		public LoginProcessResult NewPlayerCourseRet{
			get{
				return mNewPlayerCourseRet;
			}
		}
		public LoginProcessResult LoginNoticeRet{
			get{
				return mLoginNoticeRet;
			}
		}
		public LoginProcessResult DailyRewardRet{
			get{
				return mDailyRewardRet;
			}
		}
		public LoginProcessResult ServerListRet{
			get{
				return mServerListRet;
			}
		}
		public LoginProcessResult SelectServerRet{
			get{
				return mSelectServerRet;
			}
		}
		/// <summary>
		/// Kept apart from NewPlayerCourseRet: the server callback never touches this flag, and
		/// ResetData sets it back to false.
		/// </summary>
		public bool HasFinishedNewPlayerCourse{
			get{
				return mFinishedNewPlayerCourse;
			}
			internal set{
				mFinishedNewPlayerCourse = value;
			}
		}

		/// <summary>
		/// Shared by the constructor and ClearData, so a new instance and a cleared one start from
		/// the same state.
		/// </summary>
		private void ResetData(){
			mGameActiveRet = LoginProcessResult.WaitServerNotify;
			mGameUpdateRet = LoginProcessResult.WaitServerNotify;
			mCreateMasterRet = LoginProcessResult.WaitServerNotify;
			mNewPlayerCourseRet = LoginProcessResult.WaitServerNotify;
			mLoginNoticeRet = LoginProcessResult.WaitServerNotify;
			mDailyRewardRet = LoginProcessResult.WaitServerNotify;
			mServerListRet = LoginProcessResult.WaitServerNotify;
			mSelectServerRet = LoginProcessResult.WaitServerNotify;
			mFinishedNewPlayerCourse = false;
		}

		/// <summary>
		/// Maps the server's bool to Success or Fail and stores it in the field for that step. For
		/// example, (CreateMaster, false) sets CreateMasterRet to Fail and leaves the other seven
		/// results as they were. A LoginProcess value with no case changes nothing.
		/// </summary>
		internal void OnServerNotifyLoginProcessResult(LoginProcess process, bool result){
			LoginProcessResult ret = result ? LoginProcessResult.Success : LoginProcessResult.Fail;
			switch (process) {
			case LoginProcess.GetServerList:
				mServerListRet = ret;
				break;
			case LoginProcess.SelectServer:
				mSelectServerRet = ret;
				break;
			case LoginProcess.CreateMaster:
				mCreateMasterRet = ret;
				break;
			case LoginProcess.NewPlayerCourse:
				mNewPlayerCourseRet = ret;
				break;
			case LoginProcess.LoginNotice:
				mLoginNoticeRet = ret;
				break;
			case LoginProcess.DailyReward:
				mDailyRewardRet = ret;
				break;
			case LoginProcess.GameActive:
				mGameActiveRet = ret;
				break;
			case LoginProcess.Update:
				mGameUpdateRet = ret;
				break;
			}
		}

		internal void ClearData(){
			ResetData();
		}
	}
}
