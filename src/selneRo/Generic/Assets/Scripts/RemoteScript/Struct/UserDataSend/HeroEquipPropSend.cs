/*
 * Sends an equip request for a hero as three ints: equipment instance id, hero instance id and
 * operation type. Init takes them from the argument array in that same order, and Write emits that
 * order, which differs from the field declaration order.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class HeroEquipPropSend : AutoISender<HeroEquipPropSend>, ISender
    {
        int opp_type = 0;
        int hero_instanceID = 0;
        
        int equipInstanceID = 0;
        public bool Write(BaseStructSend send)
        {
            try
            {
                // The equipment id goes first in the message even though opp_type is declared
                // first.
                send.WriteInt(equipInstanceID);
                send.WriteInt(hero_instanceID);
                send.WriteInt(opp_type);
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
            //先检测数据是否有效
            if (datas.Length < 3)
            {
                // Fewer than three entries fails and keeps the previous values.
                return false;
            }
            equipInstanceID = (int)datas[0];
            hero_instanceID = (int)datas[1];
            opp_type = (int)datas[2];
            return true;
                
            
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
