/*
 * Sends an unequip request as the hero instance id followed by the equipment instance id.
 * ShouldSend returns true only when the hero id equals the main hero id from LevelInfoManager, and
 * false for any other hero.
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
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class HeroUnEquipPropSend : AutoISender<HeroUnEquipPropSend>,ISender
    {
        int hero_instanceId = 0;
        int equipInstanceId = 0;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // Hero id first, then equipment id: the reverse of the equip request's order.
                send.WriteInt(hero_instanceId);
                send.WriteInt(equipInstanceId);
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
            if (datas.Length < 2)
            {
                return false;
            }
            hero_instanceId = (int)datas[0];
            equipInstanceId = (int)datas[1];
            return true;
                
            
        }

        public bool ShouldSend(object[] datas)
        {
            // Short input is refused here as well as in Init.
            if (datas.Length < 2)
            {
                return false;
            }

            int hero_instanceId = (int)datas[0];

            // Example: with a main hero id of 7, data starting with 7 passes and data starting
            // with 8 does not.
            if (hero_instanceId != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return false;
            }

            return true;
        }
    }
}
