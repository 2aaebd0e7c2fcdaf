/*
 * Synchronises a character's action state as two ids and a status byte. Init stores them, and
 * Write narrows both ids to unsigned 16-bit values. ShouldSend decides which characters this
 * client reports, with separate rules for when NearFieldManager reports a connection and when it
 * does not.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpSynActionStateSend : AutoISender<PvpSynActionStateSend>, ISender
    {
        private int mRoleId;
        private int mTargetId;
        private byte mStatus;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 对象角色id
                send.WriteUnshort((ushort)mRoleId);

                // 目标角色id
                send.WriteUnshort((ushort)mTargetId);

                // 状态
                send.WriteByte(mStatus);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 3)
            {
                return false;
            }

            // 对象角色id
            mRoleId = (int)datas[0];

            // 目标角色id
            mTargetId = (int)datas[1];

            // 状态
            mStatus = (byte)(int)datas[2];
            
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 3)
            {
                return false;
            }

            // 对象角色id
            int roleId = (int)datas[0];
            Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor character = Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(roleId);
            // A role not known to DynamicCharactorMgr is never sent, whatever the connection
            // state.
            if ( character == null )
            {
                return false;
            }

            // When connected, three cases send: the main hero itself, anything whose OwnerID is
            // the main hero, and local monsters. Local monsters are sent only if NearFieldManager
            // says this client is the server.
            if (Project.Assets.Scripts.RemoteScript.NearFieldManager.GetInstance().IsConnected())
            {
                // 如果角色是主控，那么必须发送
                if (roleId == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    return true;
                }

                // 如果是主控的召唤兽，那么必须发送
                if ( character.OwnerID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    return true;
                }

                // 如果是本地怪，而且主控是服务器主控的，那么就发送
                if (character.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.ACTORROLE_MONSTER_LOCAL )
                {
                    return Project.Assets.Scripts.RemoteScript.NearFieldManager.GetInstance().IsServer();
                }

                return false;
            }
            else
            {
                // 必须角色状态需要发送给主控角色
                if (roleId != xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() && character.OwnerID != xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    return false;
                }

                return true;
            }
        }
    }
}
