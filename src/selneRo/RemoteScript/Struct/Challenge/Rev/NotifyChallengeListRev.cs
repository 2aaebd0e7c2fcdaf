/*
 * Decodes the server's reply to a challenge search and sends it either to the UI as a failure or
 * to the challenge system as a result. Read must run before Invoke, because Invoke only uses the
 * fields that Read fills.
 */
using System;
using selneRo.GameLogic.Others.ChallengeSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.Challenge.Rev
{
	internal class NotifyChallengeListRev : AutoIReceriver<NotifyChallengeListRev>, IReceriver
	{
		private int m_iError;

		/// <summary>
		/// Holds a byte from the wire, widened to int; zero means a match was found and the detail
		/// fields follow it.
		/// </summary>
		private int m_byteSearchResult;

		private int m_iLevel;

		private int m_iPower;

		private int m_iExp;

		private int m_iCost;

		private byte m_byteHeadIcon;

		private string m_strName;
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.m_iError = mRev.ReadInt();
				// A nonzero error code ends the message here, so nothing after it is read.
				if (this.m_iError == 0)
				{
					this.m_byteSearchResult = (int)mRev.ReadByte();
					if (this.m_byteSearchResult == 0)
					{
						this.m_iLevel = mRev.ReadInt();
						this.m_iPower = mRev.ReadInt();
						this.m_iExp = mRev.ReadInt();
						this.m_iCost = mRev.ReadInt();
						this.m_byteHeadIcon = mRev.ReadByte();
						this.m_strName = mRev.ReadBString();
					}
				}
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}
		public void Invoke()
		{
			if (this.m_iError != 0)
			{
				// The failed-search event is raised before the error text lookup, so it still
				// fires when the code has no matching ErrorData entry.
				TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyChallengeSearchResult, false);
				ErrorData value = null;
				TSingleton<ErrorManager>.GetInstance().GetData(this.m_iError, out value);
				if (value != null)
				{
					TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, value.ErrorDesc);
				}
			}
			else
			{
				bool bSearch = true;
				if (this.m_byteSearchResult != 0)
				{
					bSearch = false;
				}
				TSingleton<ChallengeSystem>.GetInstance().OnServerNotifyChallengeList(bSearch, this.m_iLevel, this.m_iPower, this.m_iExp, this.m_iCost, this.m_byteHeadIcon, this.m_strName);
			}
		}
		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
