/*
 * Builds the join-combat request from three positional values. Init stores the combat type, map id
 * and mode, and Write emits them in that order as two ints and one byte. Write failures are
 * reported through ConnectProtocoolHelper.WriteError and return false.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatSend
{
    /// <summary>
    /// 到战斗服务器拿角色信息，防止作弊用的
    /// </summary>
    class JoinCombatReqSend:AutoISender<JoinCombatReqSend>
    {
        int combatMod;//开始战斗类型
        int mapid;//地图id
        byte mode;//模式
        #region ISender 成员

        public bool Write(BaseStructSend send)
        { 
            try
            {
                send.WriteInt(combatMod);//开始战斗类型、战斗类型
                send.WriteInt(mapid);//地图id
                send.WriteByte(mode);//模式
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
            if (datas.Length < 3)
            {
                return false;
            }
            combatMod =  (int)datas[0];
            mapid = (int)datas[1];
            // datas[2] must be boxed as a byte. A boxed int here throws InvalidCastException,
            // because unboxing requires the exact type.
            mode = (byte)datas[2];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
