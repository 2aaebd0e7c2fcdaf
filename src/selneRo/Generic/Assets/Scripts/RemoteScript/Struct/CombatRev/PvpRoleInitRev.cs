/*
 * Decodes the server's initial roster of actors to create for a battle and hands it to
 * CombatDataRemoteManager. Read builds one CharactorCreateInfo per entry from an int count, then
 * reads an optional trailing reconnect flag. Invoke stores the list and, unless this is a
 * reconnect, tells SelectHeroSystem that the battle starts.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpRoleInitRev : AutoIReceriver<PvpRoleInitRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver
    {
        System.Collections.Generic.List<CharactorHelper.CharactorCreateInfo> mList;
        bool bReconnect;
        public PvpRoleInitRev()
        {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            mList = new System.Collections.Generic.List<CharactorHelper.CharactorCreateInfo>();
            try
            {
                int tcount = mRev.ReadInt();
                for(int i =0;i<tcount;++i)
                {
                    CharactorHelper.CharactorCreateInfo info = new CharactorHelper.CharactorCreateInfo();
                    // Each entry uses the same layout as a single spawn message: int actor, int
                    // role, byte team, short spawn, short respawn, int depot role.
                    info.mActorId = mRev.ReadInt();
                    info.mRoleId = mRev.ReadInt();
                    info.mTeamId = mRev.ReadByte();
                    info.mSpawnId = mRev.ReadShort();
                    info.mRespawnID = mRev.ReadShort();
                    info.mDepotRoleID = mRev.ReadInt();
                    mList.Add(info);

                }
                // The reconnect byte is read only when CheckEnded(1) returns true; otherwise
                // bReconnect is false. Only the byte value 1 counts as true.
                if (mRev.CheckEnded(1))
                {
                    bReconnect = mRev.ReadByte() == 1;
                }
                else
                {
                    bReconnect = false;
                }
                
            }
            catch (Exception ex)
            {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<CombatDataRemoteManager>.GetInstance().creatList = mList;
            // The list now belongs to the manager's creatList, and this receiver drops its own
            // reference to it.
            mList = null;
            if (!bReconnect)
                TSingleton<SelectHeroSystem>.GetInstance().OnServerNotifyStartBattle();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
