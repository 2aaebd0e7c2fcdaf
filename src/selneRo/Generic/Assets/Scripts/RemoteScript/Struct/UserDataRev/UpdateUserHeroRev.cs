/*
 * Applies a server notice about one hero, whose kind is an int cast to ServerUpDataType. Read
 * decodes a fixed block of ints and a byte, then a short-counted list of active talent ids. Invoke
 * passes the values on in a fixed order: user data, ownership state, the UPDATE_USER_HERO event,
 * the time-limit manager, the talent system and the acquire notification.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.GameLogic.Others.TalentSystem;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class UpdateUserHeroRev : AutoIReceriver<UpdateUserHeroRev>
    {
        int update_type;
        int m_instanceID;
        int mHeroId;
        int m_position;
        byte m_level;
        int m_useTimes;
        int m_fiveStarBattleTimes;
        int m_endTime;
        /// <summary>
        /// Filled by Read and cleared at the end of Invoke, so each message's talents are appended
        /// to an empty list.
        /// </summary>
        List<int> mActiveTalentList = new List<int>();

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                update_type             = mRev.ReadInt();
                m_instanceID            = mRev.ReadInt();
                mHeroId                 = mRev.ReadInt();
                m_position              = mRev.ReadInt();
                m_level                 = mRev.ReadByte();
                m_useTimes              = mRev.ReadInt();
                m_fiveStarBattleTimes   = mRev.ReadInt();
                m_endTime               = mRev.ReadInt();
                // The talent count is a short followed by one int per talent; a count of 0 or less
                // reads no ids.
                int talentCount         = mRev.ReadShort();
                
                for(int i = 0;i < talentCount;++i)
                {
                    int talentID = mRev.ReadInt();
                    mActiveTalentList.Add(talentID);
                }
            }
            catch (System.Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // User data receives position, use count and talents; the ownership manager receives
            // the end time instead.
            UserData.GetInstance().OnServerNotifyUpdateHero((ServerUpDataType)update_type, m_instanceID, mHeroId, m_position, m_useTimes, mActiveTalentList);
            UserItemOwnStateMgr.GetInstance().OnServerNotifyUpdateHero((ServerUpDataType)update_type, mHeroId, m_endTime);
            UserData.GetInstance().RaiseEvent("UPDATE_USER_HERO", UserData.GetInstance(), null);

            // The end time reaches the time-limit manager after UPDATE_USER_HERO has fired, so
            // that event's listeners run before this update.
            TSingleton<TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(StoreItem.BelongingType.Hero, mHeroId, m_endTime);

            TSingleton<TalentSystem>.GetInstance().UpdateHeroList((ServerUpDataType)update_type, mHeroId);
            TSingleton<TimeLimitItemMgr>.GetInstance().RaiseAcquireItem(mHeroId);
            // Cleared only after every consumer has been called.
            mActiveTalentList.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
