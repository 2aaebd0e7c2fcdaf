/*
 * Applies the after-effects of an item skill used from a battle equipment slot. Read takes a short
 * character instance id and a one-byte slot index. ShouldInvoke passes the message only for the
 * main hero or a unit it owns. Invoke finds that character and opens its owner's equipment bag. If
 * the slot holds an item, Invoke passes the item's AttrModifierSkill and the character to
 * PropUseSkillHelper.AfterUseSKill.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.Prop;


namespace selneRo.RemoteScript.Struct.CombatRev
{
    class PvpUseItemSkillRev : AutoIReceriver<PvpUseItemSkillRev>
    {
        int m_intanceID;
        int m_slotindex;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                m_intanceID = mRev.ReadShort();
                m_slotindex = mRev.ReadByte();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            DynamicCharactor player = DynamicCharactorMgr.GetInstance().FindCharactor(m_intanceID);
            if (player == null)
            {
                return;
            }
            // The bag is looked up by OwnerID, not by instance id, so a unit owned by the main
            // hero uses its owner's equipment bag.
            PlayerBag playerBag = BattlePlayerBagManager.GetInstance().GetPlayerBag(player.OwnerID, BattleBagType.BattleEquipBag);
            if (playerBag == null)
            {
                return;
            }
            // A missing slot or an empty slot ends processing without error.
            if (playerBag.getSlot(m_slotindex) != null
                && playerBag.getSlot(m_slotindex).PropItem != null)
            {
                PropUseSkillHelper.AfterUseSKill(playerBag.getSlot(m_slotindex).PropItem.AttrModifierSkill, player);
            }
        }

        public bool ShouldInvoke()
        {
            DynamicCharactor player = DynamicCharactorMgr.GetInstance().FindCharactor(m_intanceID);
            if (player == null)
            {
                return false;
            }
            if (m_intanceID == LevelInfoManager.GetInstance().GetMainHeroID() || player.OwnerID == LevelInfoManager.GetInstance().GetMainHeroID())
                return true;
            return false;
        }
    }
}
