/*
 * Carries a server update for one slot of a battle bag. Read decodes seven ints that identify the
 * bag, the update kind, the slot and the item, then a short cooldown. Invoke locates the bag by id
 * and type and passes this whole object to the slot's OnServerNotifyUpdateSlot. That is why the
 * fields are internal.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;

using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using xGameUtility;
using xGameData;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    public class UpdateBackPackItemRev : AutoIReceriver<UpdateBackPackItemRev>
    {
        internal int backPackType;
        internal int backPackId;
        internal int updateType;
        internal int itemIndex;
        internal int itemModelId;
        internal int itemStack;
        internal int itemInstanceId;

        internal int curStrengthLevel;
        internal int curStrengthExp;

        internal int curitemCD;

        internal List<EquipExtraAttibute> extraAttrList;

        public bool Read(BaseStructRev mRev)
        {

            try
            {
                backPackType = mRev.ReadInt();
                backPackId = mRev.ReadInt();
                updateType = mRev.ReadInt();
                itemIndex = mRev.ReadInt();
                itemModelId = mRev.ReadInt();
                itemStack = mRev.ReadInt();
                itemInstanceId = mRev.ReadInt();
                
                // The cooldown is a signed 16-bit value on the wire and is read last, after the
                // seven ints.
                curitemCD = mRev.ReadShort();
                
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            PlayerBag playerBag = BattlePlayerBagManager.GetInstance().GetPlayerBag(backPackId, (BattleBagType)backPackType);

            // Update type 2 zeroes the model and instance ids before the slot sees them. Every
            // other update type passes the values as read.
            if (updateType == 2)
            {
                itemModelId = 0;
                itemInstanceId = 0;
            }
            // If the bag or the slot at itemIndex is missing, the update is dropped without error.
            if (playerBag != null && playerBag.getSlot(itemIndex) != null)
            {
                playerBag.getSlot(itemIndex).OnServerNotifyUpdateSlot(this);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
