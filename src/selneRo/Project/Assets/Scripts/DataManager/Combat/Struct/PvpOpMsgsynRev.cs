/*
 * Applies a server-sent action change to a remote character. Read takes an int actor id, a status
 * byte and a target-type byte. ShouldInvoke rejects actors that cannot be found, the main hero,
 * and characters owned by the main hero. Invoke finds the actor again and raises
 * ELE_ACTOR_EVENT_REQ_CHANGE_ACTION with the status in a ChangeActionArgs.
 */
using System; 

using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
 
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using ActionFSM = selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpOpMsgsynRev : AutoIReceriver<PvpOpMsgsynRev>, IReceriver
    {
        int m_actorId;
        byte m_actor_status;
        byte m_targetType;

        public PvpOpMsgsynRev()
        {

        }
        public bool Read(BaseStructRev bev)
        {
            try
            {
                m_actorId = bev.ReadInt();
                m_actor_status = bev.ReadByte();
                m_targetType = bev.ReadByte();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // Invoke repeats the lookup instead of relying on ShouldInvoke, and it returns quietly
            // if the actor is not found.
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(m_actorId);
            if (charactor == null)
                return;

            LevelUtility.ChangeActionArgs changeArg = TEventArgs<LevelUtility.ChangeActionArgs>.AutoCreate();
            // Only actionStatus is set; unlike PvpHeroResetPos, no request source is assigned, so
            // source keeps whatever AutoCreate produced.
            changeArg.actionStatus = m_actor_status;
            TSingleton<LevelUtility.LevelEventManager>.GetInstance().RaiseEvent(LevelUtility.LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, charactor, changeArg);
        }

        public bool ShouldInvoke()
        {
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(m_actorId);
            if (charactor == null)
            {
                return false;
            }

            //玩家自己状态有自己控制，不受服务器控制
            if (m_actorId == LevelInfoManager.GetInstance().GetMainHeroID() ||
                charactor.OwnerID == LevelInfoManager.GetInstance().GetMainHeroID())
            {
                return false;
            }
            return true;
        }
    }
}
