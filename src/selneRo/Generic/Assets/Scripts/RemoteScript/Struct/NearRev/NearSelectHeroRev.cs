/*
 * Handles a hero-selection notice, reading four ints: role id, position, char id and hero instance
 * id. Read itself updates state when SelectHeroSystem is active: it records the choice for that
 * player and, for the local player, stores the role in slot 0 of selectedheroList. Invoke runs
 * only when NearFieldManager.IsServer() is true and copies the role and instance ids into the
 * server's NearCharInfo. It always raises the select-hero result UI event with the char id.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.NearData;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearRev
{
    class NearSelectHeroRev : AutoIReceriver<NearSelectHeroRev>
    {
        int mRoleId;
        int mPos;
        int mCharId;
        int mHeroInsID;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mRoleId = mRev.ReadInt();
                mPos = mRev.ReadInt();
                mCharId = mRev.ReadInt();
                // All four ints are read before any state is touched, so a short packet fails
                // without partial selection updates.
                mHeroInsID = mRev.ReadInt();                

                // 如果是界面上指向的好友，则记录显示信息
                if (TSingleton<SelectHeroSystem>.GetInstance().IsActive)
                {
                    // This happens inside the try. An exception from the selection system is
                    // reported as a read error, and Read returns false.
                    TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.SetFriendPlayerSelectInfo(mCharId, mRoleId);
                    // Matching against UserData.charId picks out the local player's own choice.
                    // Only then is selectedheroList[0] overwritten.
                    if (mCharId == TSingleton<UserData>.GetInstance().charId)
                        TSingleton<UserData>.GetInstance().selectedheroList[0] = mRoleId;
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
            if (TSingleton<NearFieldManager>.GetInstance().IsServer())
            {
                NearCharInfo info = TSingleton<NearFieldServer>.GetInstance().GetNearCharInfo(mCharId);
                // A char id that the server has no record of is skipped silently. The UI event
                // below still fires.
                if (info != null)
                { 
                    info.roleId = mRoleId;
                    info.roleInsId = mHeroInsID;
                }
            }
            // Raised whether or not this side is the server. It passes only the char id, not the
            // role.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyPVPSelectHeroResult, mCharId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
