/*
 * Serializes the end-of-battle report of a PVE combat into an outgoing message. Init copies ten
 * positional values from an object array into fields. Write later emits them to a BaseStructSend
 * in that same order, ending with a length-prefixed list of pick ids, so Init must succeed before
 * Write is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.RemoteScript.DataMgr;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PveBattleEndSend : AutoISender<PveBattleEndSend>
    {
        int mCombatId; // pve的combat_id
        int mResult;// 战斗结果	
        int mKillNum;// 击杀数
        int mKilledNum;// 被杀数
        int mComboHit;
        int mMaxDamage;
        int mMaxMoney;
        int mScore;
        List<int> m_PickList;
        int mCombatTime;
        #region ISender 成员

        /// <summary>
        /// The message is eight ints, one score byte, an int count, then one int per pick id. Any
        /// exception is reported through ConnectProtocoolHelper.WriteError and turns into a false
        /// result.
        /// </summary>
        public bool Write(BaseStructSend send)
        {

            try
            {
                send.WriteInt(mCombatId);//战斗id
                send.WriteInt(mResult);//战斗结果
                send.WriteInt(mComboHit);//连击
                send.WriteInt(mMaxDamage);//最高伤害
                send.WriteInt(mMaxMoney);//最高金钱
                send.WriteInt(mKillNum);//击杀数
                send.WriteInt(mKilledNum);//被杀数
                send.WriteInt(mCombatTime);//战斗时间
                // The cast keeps only the low eight bits, so a score of 300 is written as 44;
                // values from 0 to 255 arrive unchanged.
                send.WriteByte((byte)mScore);//评分
                send.WriteInt(m_PickList.Count);
                for (int i = 0; i < m_PickList.Count; i++)
                {
                    send.WriteInt(m_PickList[i]);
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
            // Fewer than ten values rejects the whole report. Each of the first nine must be a
            // boxed int, because the unboxing casts below throw on any other type.
            if (datas.Length < 10)
            {
                return false;
            }

            mCombatId = (int)datas[0];
            mResult = (int)datas[1];
            mComboHit = (int)datas[2];//连击
            mMaxDamage = (int)datas[3];
            mMaxMoney = (int)datas[4];
            mKillNum = (int)datas[5];
            mKilledNum = (int)datas[6];
            mCombatTime = (int)datas[7];
            mScore = (int)datas[8];
            // A value that is not a List<int> leaves m_PickList null, which makes the Count read
            // in Write throw, so Write returns false.
            m_PickList = datas[9] as List<int>;
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
