/*
 * Builds an outgoing PVP item-skill-use message. Init stores an Int16 from datas[0] and a byte
 * from datas[1]. Write puts them on the wire as a short followed by a byte, and logs any exception
 * and returns false instead of throwing. ShouldSend takes the same datas array and passes only
 * when datas[0] names a known character that is the main hero or is owned by the main hero.
 */
using System;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.RemoteScript.Struct.CombatSend
{
    class PvpUseItemSkillSend : AutoISender<PvpUseItemSkillSend>, ISender
    {
        /// <summary>
        /// Written as a short. ShouldSend reads the same datas[0] value as a character ID.
        /// </summary>
        private Int16 m_intanceID;
        private byte m_slotindex;
        private byte m_itemCD;

        /** 发送并没有服务器ID和时间戳
         */
        public bool Write(BaseStructSend send)
        {
            try
            {
                // 道具服务器id
                send.WriteShort(m_intanceID);

                // 快捷栏位置
                send.WriteByte(m_slotindex);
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
            // Fewer than two entries is rejected before any cast, so the fields keep their
            // previous values.
            if (datas.Length < 2)
            {
                return false;
            }

            // Needs datas[0] boxed as Int16 and datas[1] as byte.
            m_intanceID = (Int16)datas[0];

            m_slotindex = (byte)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 2)
            {
                return false;
            }

            // ShouldSend converts datas[0] to int, so the same Int16 entry that Init unboxes
            // serves both calls.
            int roleId = Convert.ToInt32(datas[0]);
            Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor character = Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(roleId);
            // An ID with no matching character is not sent, even if it equals the main hero ID.
            if (character == null)
            {
                return false;
            }

            // 如果是自己，必须发送
            if (roleId == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() )
            {
                return true;
            }
            // 如果是主控召唤兽，必须发送
            if (character.OwnerID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                // This covers a character whose OwnerID equals the main hero ID, such as a summon.
                // Any other character makes ShouldSend return false.
                return true;
            }

            return false;
        }
    }
}
