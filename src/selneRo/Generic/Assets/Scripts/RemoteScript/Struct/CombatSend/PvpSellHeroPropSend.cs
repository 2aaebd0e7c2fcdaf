/*
 * Builds a sell-item request of three ints: bag type, bag id and slot index. They are taken from
 * the first three arguments in that order and written in the same order. ShouldSend gates the
 * message on the second argument matching either the main hero's id or the main hero's master id
 * from LevelInfoManager.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    /// <summary>
    /// 请求出售英雄道具
    /// </summary>
    class PvpSellHeroPropSend : AutoISender<PvpSellHeroPropSend>, ISender
    {
        private int backType;
        private int backpackId;
        private int index;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 背包类型
                send.WriteInt(backType);
                
                // 包裹ID
                send.WriteInt(backpackId);
                
                // 格子栏
                send.WriteInt(index);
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
            // All three elements must be boxed ints; a shorter array fails without touching the
            // fields.
            if (datas.Length < 3)
            {
                return false;
            }

            // 背包类型
            backType = (int)datas[0];

            // 包裹ID
            backpackId = (int)datas[1];

            // 栏索引
            index = (int)datas[2];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 3)
            {
                return false;
            }

            // The same slot that Init stores as backpackId is read here as heroId. For example,
            // arguments (1, mainHeroId, 4) pass, while (1, someOtherId, 4) are dropped.
            int heroId = (int)datas[1];
            if ( heroId != xGameUtility.TSingleton<LevelInfoManager>.GetInstance( ).GetMainHeroID( ) && heroId != xGameUtility.TSingleton<LevelInfoManager>.GetInstance( ).GetMainHeroMasterID( ) )
            {
                return false;
            }
            // 只是发给主控角色
            return true;
        }
    }
}
