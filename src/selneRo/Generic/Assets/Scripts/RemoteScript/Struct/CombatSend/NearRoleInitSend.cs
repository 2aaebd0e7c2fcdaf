/*
 * Writes a list of character-creation entries into an outgoing packet. Init stores the list passed
 * as the first data element. Write later emits the entry count, then one fixed-layout record per
 * entry. An exception during writing goes to ConnectProtocoolHelper.WriteError and becomes a false
 * return instead of propagating.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using CharactorHelper = selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class NearRoleInitSend : AutoISender<NearRoleInitSend>
    {
        private List<CharactorHelper.CharactorCreateInfo> mCharCreateList;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // The count goes first as an int so the reader knows how many records follow. Each
                // record is int, int, byte, byte, byte, int, which is 15 bytes.
                send.WriteInt(mCharCreateList.Count );
                for (int i = 0; i < mCharCreateList.Count; i++)
                {
                    send.WriteInt(mCharCreateList[i].mActorId);
                    send.WriteInt(mCharCreateList[i].mRoleId);
                    // Team, spawn and respawn ids are each narrowed to one byte, so a value of 300
                    // is sent as 44.
                    send.WriteByte((byte)mCharCreateList[i].mTeamId);
                    send.WriteByte((byte)mCharCreateList[i].mSpawnId);
                    send.WriteByte((byte)mCharCreateList[i].mRespawnID);
                    send.WriteInt(mCharCreateList[i].mDepotRoleID);
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            // Because of the as cast, a first element of any other type leaves the list null. The
            // later Write then throws on Count, lands in its catch and returns false.
            mCharCreateList = datas[0] as List<CharactorHelper.CharactorCreateInfo>;
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
