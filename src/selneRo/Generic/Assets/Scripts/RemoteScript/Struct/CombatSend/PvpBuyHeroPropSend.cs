/*
 * Purchase request carrying four ints: pack type, pack ID, item model and money type, which Init
 * copies in order and Write sends in the same order. ShouldSend treats the second slot as an actor
 * ID. It lets a purchase through only for the main hero, or for the unit that owns the main hero.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpBuyHeroPropSend : AutoISender<PvpBuyHeroPropSend>
    {
        int packType;
        int packId;
        int itemModel;
        int moneyType;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(packType);
                send.WriteInt(packId);
                send.WriteInt(itemModel);
                send.WriteInt(moneyType);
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
            if (datas.Length < 4)
                return false;

            packType = (int)datas[0];
            packId = (int)datas[1];
            itemModel = (int)datas[2];
            moneyType = (int)datas[3];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 4)
                return false;

            // This is the same slot that Init stores as packId; here it is compared against actor
            // IDs.
            int targetActorId = (int)datas[1];

            DynamicCharactor mainUnit = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID());

            // Example: with main hero ID 5 and slot 1 equal to 5, sending goes ahead. With slot 1
            // equal to 9, it goes ahead only if hero 5 exists and its OwnerID is 9.
            if (targetActorId != TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                if (mainUnit == null || mainUnit.OwnerID != targetActorId)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
