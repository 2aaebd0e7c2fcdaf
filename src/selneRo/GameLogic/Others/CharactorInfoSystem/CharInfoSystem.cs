/*
 * Singleton that sends character-information requests to the server and keeps the latest answers
 * for the UI. Request methods send a sub-protocol through NetManager, and the internal
 * OnServerNotify handlers store the reply and then raise a UILogicManager event so screens can
 * re-read the data through the getters. Battle statistics are copied field by field into one
 * long-lived CharBattleInfo, whereas the six NewCharBattleInfo snapshots are replaced and the
 * battle data list is refilled.
 */
using System;
using xGameUtility;
using selneRo.GameLogic.Others.CharactorInfoSystem;
using selneRo.GameLogic.UILogic;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.GameLogic.Others.CharactorInfoSystem
{
	public class CharInfoSystem : xGameUtility.TSingleton<CharInfoSystem> , System.IDisposable{
		/// <summary>
		/// Never replaced, so callbacks registered on CharBattleInformation survive every update
		/// from the server.
		/// </summary>
		private CharBattleInfo m_CharBattleInfo = new CharBattleInfo();

		List<CharBattleData> charBattleDatas = new List<CharBattleData>();

		public CharBattleInfo CharBattleInformation
		{
			get{
				return m_CharBattleInfo;
			}
		}

		/// <summary>
		/// Pairs of all-time and recent-20 summaries for common, 3v3 ranked and 5v5 ranked play;
		/// each is replaced by reference when the server sends a non-null one.
		/// </summary>
		NewCharBattleInfo commonAllCharBattleInfo = new NewCharBattleInfo();
		NewCharBattleInfo commoncCurrent20CharBattleInfo = new NewCharBattleInfo();

		NewCharBattleInfo rank3V3AllCharBattleInfo = new NewCharBattleInfo();
		NewCharBattleInfo rank3V3Current20CharBattleInfo = new NewCharBattleInfo();

		NewCharBattleInfo rank5V5AllCharBattleInfo = new NewCharBattleInfo();
		NewCharBattleInfo rank5V5Current20CharBattleInfo = new NewCharBattleInfo();

		#region Request
		#region Request Char Info
		/// <summary>
		/// 请求角色信息
		/// </summary>
		public void RequestCharBaseInfo()
		{
			NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.LOGIN_SUB_GET_CHAR_INFO, null);
		}

		/// <summary>
		/// 请求角色战斗统计信息
		/// </summary>
		public void RequestCharBattleInfo()
		{
			NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_CHAR_INFORMATION, null);
		}

		/// <summary>
		/// 请求新的玩家信息
		/// </summary>
		public void RequestNewCharBattleInfo()
		{
			NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_CHAR_COMMON_BATTLE_INFORMATION, null);
		}

		/// <summary>
		/// 请求角色战斗数据
		/// </summary>
		public void RequestCharBattleData()
		{
			NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_CHAR_BATTLE_DATA, null);
		}

		public void RequestBindAccountAward()
		{
			NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_REQ_BIND_ACCOUNT_AWARD, null);
		}

		public void RequestUpdateFbInfo(string name, string icon)
		{
			NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.FACEBOOK_UPDATE_INFO, new object[]{name, icon});
		}

		public void RequestUpdateFbFriendList(string[] _list)
		{
			// The array is preceded by its length as a 16-bit count; a null array throws before
			// anything is sent.
			NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.FACEBOOK_UPDATE_FRIENDLIST, new object[]{(Int16)_list.Length, _list});
		}


		public void RequestRenewCharCredit()
		{
			NetManager.GetInstance().SendToSeverMainProtcol(87, null);
		}
		#endregion

		public void RequestOfflineCorpsMsg()
		{
			NetManager.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.REQUEST_CORPS_CHAT_MSG, null);
		}

		#endregion


		public NewCharBattleInfo GetCommonBattleInfo
		{
			get { return commonAllCharBattleInfo;}
		}

		public NewCharBattleInfo GetCommonCur20BattleInfo
		{
			get { return commoncCurrent20CharBattleInfo;}
		}

		public NewCharBattleInfo GetRank3v3BattleInfo
		{
			get { return rank3V3AllCharBattleInfo;}
		}

		public NewCharBattleInfo GetRank3v3Cur20BattleInfo
		{
			get { return rank3V3Current20CharBattleInfo;}
		}

		public NewCharBattleInfo GetRank5v5BattleInfo
		{
			get { return rank5V5AllCharBattleInfo;}
		}

		public NewCharBattleInfo GetRank5v5Cur20BattleInfo
		{
			get { return rank5V5Current20CharBattleInfo;}
		}

		/// <summary>
		/// Returns the live list, which OnServerNotifyBattleData clears and refills, so callers
		/// holding it see the new contents.
		/// </summary>
		public List<CharBattleData> GetCharBattleDatas
		{
			get{ return charBattleDatas;}
		}
		#region Response Reset CharInfo
		internal void OnServerNotifyBattleInfo(CharBattleInfo battleInfo)
		{
			if(battleInfo == null)
				return;
			// UpdateBattleInfo runs before the UI event, so handlers of the event read the merged
			// values.
			UpdateBattleInfo(battleInfo);
			UILogicManager.GetInstance().RaiseUIEvent (UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyUserBattleInfo, null);
		}

		/// <summary>
		/// Each argument is optional: a null one leaves the previous summary in place, and the UI
		/// event fires even when all six are null.
		/// </summary>
		internal void OnServerNotifyNewBattleInfo(
			NewCharBattleInfo commonInfo,NewCharBattleInfo commonCur20Info,
			NewCharBattleInfo rank3v3Info,NewCharBattleInfo rank3v3Cur20Info,
			NewCharBattleInfo rank5v5Info,NewCharBattleInfo rank5v5Cur20Info)
		{
			if (commonInfo != null)
			{
				commonAllCharBattleInfo = commonInfo;
			}

			if (commonCur20Info != null)
			{
				commoncCurrent20CharBattleInfo = commonCur20Info;
			}

			if (rank3v3Info != null)
			{
				rank3V3AllCharBattleInfo = rank3v3Info;
			}

			if (rank3v3Cur20Info != null)
			{
				rank3V3Current20CharBattleInfo = rank3v3Cur20Info;
			}

			if (rank5v5Info != null)
			{
				rank5V5AllCharBattleInfo = rank5v5Info;
			}

			if (rank5v5Cur20Info != null)
			{
				rank5V5Current20CharBattleInfo = rank5v5Cur20Info;
			}

			UILogicManager.GetInstance().RaiseUIEvent (UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyUserNewBattleInfo, null);
		}

		/// <summary>
		/// The list is emptied before copying, so a reply with zero entries leaves it empty; a null
		/// argument throws after the clear and before the UI event.
		/// </summary>
		internal void OnServerNotifyBattleData(List<CharBattleData> battleDates)
		{
			charBattleDatas.Clear ();
			for (int i = 0; i < battleDates.Count; i++) 
			{
				charBattleDatas.Add(battleDates[i]);
			}
			UILogicManager.GetInstance().RaiseUIEvent (UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyUserNewBattleData, null);
		}
		#endregion

		/// <summary>
		/// The caller must pass a non-null info. Scalar fields are copied first, each notifying
		/// listeners as it changes, and the hero list is replaced last, so a listener reacting to
		/// an early field may still see old later values and the old hero list.
		/// </summary>
		public void UpdateBattleInfo(CharBattleInfo info)
		{
			if(m_CharBattleInfo.CharID != info.CharID)
				m_CharBattleInfo.CharID = info.CharID;
			
			if(m_CharBattleInfo.TotalTimes != info.TotalTimes)
				m_CharBattleInfo.TotalTimes = info.TotalTimes;
			
			if(m_CharBattleInfo.WinTimes != info.WinTimes)
				m_CharBattleInfo.WinTimes = info.WinTimes;

			if(m_CharBattleInfo.KillHeroNum != info.KillHeroNum)
				m_CharBattleInfo.KillHeroNum = info.KillHeroNum;

			if(m_CharBattleInfo.KillSoldierNum != info.KillSoldierNum)
				m_CharBattleInfo.KillSoldierNum = info.KillSoldierNum;

			if(m_CharBattleInfo.GameTime != info.GameTime)
				m_CharBattleInfo.GameTime = info.GameTime;

			if(m_CharBattleInfo.GodTotalTime != info.GodTotalTime)
				m_CharBattleInfo.GodTotalTime = info.GodTotalTime;

			if(m_CharBattleInfo.GodWinTime != info.GodWinTime)
				m_CharBattleInfo.GodWinTime = info.GodWinTime;

			if(m_CharBattleInfo.ladderTotalNum != info.ladderTotalNum)
				m_CharBattleInfo.ladderTotalNum = info.ladderTotalNum;
			
			if(m_CharBattleInfo.ladderWinNum != info.ladderWinNum)
				m_CharBattleInfo.ladderWinNum = info.ladderWinNum;
			m_CharBattleInfo.UpdateUsualHeroList(info.UseHeroList);
		}
		
		#region IDisposable implementation		
		/// <summary>
		/// Only the shared CharBattleInfo is disposed; the six snapshots and the battle data list
		/// stay as they are.
		/// </summary>
		public void Dispose ()
		{
			m_CharBattleInfo.Dispose();
		}
		#endregion
	}
}
