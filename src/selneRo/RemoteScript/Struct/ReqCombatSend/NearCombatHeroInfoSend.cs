/*
 * Writes the hero choices of nearby characters: a byte count, then for each character the hero
 * instance id, role id, owning char id and two zero ints. Init takes the list from the first data
 * element. The role fields it writes are the ones NearSelectHeroRev stores into NearCharInfo.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.NearData;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.ReqCombatSend
{
    class NearCombatHeroInfoSend : AutoISender<NearCombatHeroInfoSend>
    {
        private List<NearCharInfo> m_NearCharInfoList;

        public bool Write(BaseStructSend send)
        {
            // This Write has no try/catch. An exception from a null list or from the send object
            // reaches the caller instead of returning false.
            send.WriteByte((byte)(m_NearCharInfoList.Count));

            for (int i = 0; i < m_NearCharInfoList.Count; i++)
            {
                send.WriteInt(m_NearCharInfoList[i].roleInsId);     //主角模型Id
                send.WriteInt(m_NearCharInfoList[i].roleId);        //主角Id
                send.WriteInt(m_NearCharInfoList[i].charId);        //所属玩家Id
                // Two zero ints fill out each 20-byte record.
                send.WriteInt(0);
                send.WriteInt(0);
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            // The as cast yields null for any other element type, and Write then throws on Count.
            m_NearCharInfoList = datas[0] as List<NearCharInfo>;
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
