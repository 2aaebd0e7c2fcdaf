/*
 * Handles the reply to a store hero level-up. Read takes a result, a hero ID and a level byte.
 * Invoke either shows the matching error description as a message or, when the result is 0, passes
 * the hero ID and new level to StoreHeroLevelInfoManager.
 */
using selneRo.GameLogic.Store.StoreHeroLevelMgr;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.UserDataRev
{
	class RequestLevelUpStoreHeroRev : AutoIReceriver<RequestLevelUpStoreHeroRev>, IReceriver
	{
		private int	m_iResult;
		private int m_iHeroID;
		private byte m_byteLevel;

		public RequestLevelUpStoreHeroRev()
		{
		}

		public bool Read(BaseStructRev mRev)
		{
			try
			{
				// All three fields are read regardless of the result, unlike replies whose payload
				// is present only on success.
				m_iResult = mRev.ReadInt();
                m_iHeroID = mRev.ReadInt();
                m_byteLevel = mRev.ReadByte();
                
            }
			catch(System.Exception e)
			{
				ConnectProtocoolHelper.ReadError(this, e);
				return false;
			}
			return true;
		}

		public void Invoke()
		{
			if(m_iResult != 0)
			{
				ErrorData errdata;
				// A non-zero code with no error table entry shows nothing and leaves hero levels
				// unchanged.
				if (xGameUtility.TSingleton<ErrorManager>.GetInstance().GetData(m_iResult, out errdata))
				{
					xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage,errdata.ErrorDesc);
				}
			}
            else
            {
                TSingleton<StoreHeroLevelInfoManager>.GetInstance().OnServerNotifyHeroLevelUp(m_iHeroID, m_byteLevel);
            }
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
