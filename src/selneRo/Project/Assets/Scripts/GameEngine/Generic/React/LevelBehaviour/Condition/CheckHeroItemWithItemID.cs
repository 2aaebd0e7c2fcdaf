/*
 * Behaviour-tree condition that succeeds when the trigger's current target is a hero whose battle
 * bag of type BagType holds an item with the given ItemID. It resolves the trigger through
 * _InitParam and checks the target's role. It then fetches that hero's bag from
 * BattlePlayerBagManager by instance ID and scans its slots with a predicate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono.ConcreteHeroController;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Condition
{
    /// <summary>
    /// 检查角色是否有使用一个指定装备
    /// </summary>
    [global::React.ReactNode, xReactNode("角色是否拥有指定装备")]
    public class CheckHeroItemWithItemID : LevelNode
    {
        [global::React.ReactVar]
        public int ItemID;

        /// <summary>
        /// 背包类型
        /// </summary>
        public BattleBagType BagType = BattleBagType.BattleEquipBag;

        public override IEnumerator<NodeResult> NodeTask()
        {
            //初始化参数
            if (!_InitParam())
            {
                yield return NodeResult.Failure;
                yield break;
            }

            DynamicCharactor actor = m_Trigger.CurrentTarget;
            if (null == actor)
            {
                yield return NodeResult.Failure;
            }

            //检查1Ｐ英雄
            if (actor.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HERO)
            {
                yield return NodeResult.Failure;
            }
            // The bag is keyed by the character's instance ID together with BagType, so one hero
            // can have several bags; BattleEquipBag is checked by default.
            PlayerBag mPack = BattlePlayerBagManager.GetInstance().GetPlayerBag(actor.InstanceID, BagType);
            if (null == mPack)
            {
                yield return NodeResult.Failure;
            }


            DevDebug.Log("CheckHeroItemWithItemID ");
            // Slots with no PropItem are skipped before the ID is compared, so empty slots never
            // match.
            var index = mPack.FindSlotByFun(slot =>
            {
                if (   null != slot.PropItem
                    && slot.PropItem.ID == ItemID
)
                {
                    return true;
                }
                return false;
            }
            );
            // FindSlotByFun hands back an enumerator of matches; a single successful MoveNext
            // means at least one slot matched, so no further slots need to be read.
            if (index.MoveNext())
            {
                yield return NodeResult.Success;
            }
            yield return NodeResult.Failure;
        }

        public override string ToString()
        {
            // The text names only ItemID, not the bag type being searched.
            return string.Format("检查当前目标角色是否拥有ItemID为 {0} 的道具", ItemID);
        }
    }
}
