/*
 * Shows up to two recommended equipment icons for the active hero and lets the player buy them by
 * tapping a slot. Awake resolves the RecommendAniamtion slot component, Start subscribes to
 * UpdateRecommendEquipment and hooks the slot buy callback, and OnDestroy unsubscribes. Each
 * notification drops the items already in the hero owner's BuyBag. UpdateRecommendInfo then
 * compares the first two remaining IDs with _rList and makes only the Remove and Add calls the
 * slots need. OnBuy reads the tapped ID from _rList, checks that the hero can afford it, plays the
 * buy on the slot and drops the entry before sending the buy request.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Keeps _rList (shown IDs, top first) in step with the slots in rAnimation, changing only what
    /// differs.
    /// </summary>
    public class RecommendDisplay : MonoBehaviour
    {
        private const int DisplayEquipNum = 2;
        public RecommendAniamtion rAnimation;
        int[] itemIds = new int[] { -1, -1 };
        private const float AdjustAnimSpeed = 2.3f;
        List<int> _rList = new List<int>();
        private List<int> _curRecommendItems = new List<int>();
        /// <summary>
        /// Settings come from an XDataRecommendDisplay on the same object when one is present: its
        /// enabled flag is copied, and the referenced object's RecommendAniamtion is fetched, or
        /// added if it is absent. Without that component the serialized rAnimation is kept.
        /// </summary>
        void Awake()
        {
            XDataRecommendDisplay data = GetComponent<XDataRecommendDisplay>();
            if (data != null)
            {
                this.enabled = data.enabled;
                if (data.rAnimation != null)
                {
                    rAnimation = data.rAnimation.gameObject.GetComponent<RecommendAniamtion>();
                    if (rAnimation == null)
                        rAnimation = data.rAnimation.gameObject.AddComponent<RecommendAniamtion>();
                }
            }
        }
        void Start()
        {
            UIHelper.CheckComponent(gameObject.animation);
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UpdateRecommendEquipment, OnNotifyRecommendEquipment);
            // Awake has already resolved rAnimation by the time Start runs. Slot taps then arrive
            // in OnBuy carrying the slot index.
            rAnimation._onBuy = OnBuy;

        }
        void OnBuy(int i)
        {
            // The tapped index comes from the slot order and must still match _rList after earlier
            // removals.
            if (_rList == null || i >= _rList.Count) return;
            // The ID is kept in a local variable because its entry leaves _rList before the buy
            // request is sent.
            int itemID = _rList[i];
            // Affordability is checked against the active hero's owner, the same character that is
            // charged below.
            bool canBuy = CombatStrategy.GetInstance().EventProcesser.CheckBuyBattleShopItem(
                DynamicCharactorMgr.GetInstance().FindCharactor(BvEventProcess.Instance.CurActiveHero.OwnerID), itemID);

            if (canBuy)
            {
                BattleProp prop = BattlePropManager.GetInstance().GetData(_rList[i]);
                rAnimation.BuyEquip(i, prop.Icon, 0);
                // Removed before the request is sent so the list matches the slots after BuyEquip.
                _rList.Remove(_rList[i]);

                CombatStrategy.GetInstance().EventProcesser.RequestBuyBattleShopItem(
                    DynamicCharactorMgr.GetInstance().FindCharactor(BvEventProcess.Instance.CurActiveHero.OwnerID), itemID);
            }
            else
            {
                // When the item can't be bought, a red tip with the text from UIHelper.getString
                // is shown, and neither _rList nor the slots change.
                BattleViewTips.Instance.OutputTips(
                    BattleViewTips.TipsSource.Default, UIHelper.getString(257), Color.red);
            }


        }
        void OnDestroy()
        {
            // Undoes the registration made in Start, so the manager holds no handler for a
            // destroyed object.
            UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UpdateRecommendEquipment, OnNotifyRecommendEquipment);
        }
        void OnNotifyRecommendEquipment(object param)
        {
            // A payload that is not an IList<int> is ignored, and the display stays as it was.
            IList<int> equipList = param as IList<int>;
            if (equipList == null) return;

            #region 背包中有了就不显示在宝箱里
            PlayerBag playerBag = BattlePlayerBagManager.GetInstance().GetPlayerBag(
                    BvEventProcess.Instance.CurActiveHero.OwnerID, BattleBagType.BuyBag);
            // With no BuyBag for the active hero's owner, the notification is dropped and nothing
            // is redrawn.
            if (playerBag == null) return;
            List<int> noInBag = new List<int>();
            for (int i = 0; i < equipList.Count; i++)
            {
                // The predicate reads equipList[i] through the captured loop variable. MoveNext
                // runs in the same iteration, so the predicate sees the current i.
                IEnumerator playerItem = playerBag.FindSlotByFun(
                    (PlayerBagSlot slot) =>
                    {
                        return (null != slot.PropItem) && (slot.PropItem.ID == equipList[i]);
                    });

                // An enumerator with no first element means no matching slot, so the item is not
                // owned yet.
                if (!playerItem.MoveNext())
                {
                    noInBag.Add(equipList[i]);
                }

            }
            // The incoming order is kept, so noInBag[0] stays the top recommendation. Example:
            // incoming [5, 8, 9] with 8 already owned gives [5, 9].
            UpdateRecommendInfo(noInBag);
            #endregion
        }
        #region refresh
        /// <summary>
        /// The cases split on how many IDs arrive (two or more, exactly one, or none) and on how
        /// many entries _rList already holds. Every branch ends with _rList matching the intended
        /// top-first order.
        /// </summary>
        void UpdateRecommendInfo(IList<int> equipList)
        {

            // Only the first two entries are used. Items are added bottom first because each Add
            // goes in on top.
            if (equipList.Count > 1)
            {
                if (_rList.Count > 1)
                {
                    // When both the top and the second entry are unchanged, no slot call is made
                    // and only the rewrite below runs.
                    if (_rList[0] == equipList[0])
                    {
                        if (_rList[1] != equipList[1])
                        {
                            // Both slots are cleared so that re-adding the second icon and then
                            // the first restores top-first order.
                            rAnimation.Remove();
                            rAnimation.Remove();
                            var prop = BattlePropManager.GetInstance().GetData(equipList[1]);

                            if (prop != null)
                                rAnimation.Add(prop.Icon);
                            var props = BattlePropManager.GetInstance().GetData(equipList[0]);

                            if (props != null)
                                rAnimation.Add(props.Icon);
                        }

                    }
                    else
                    {
                        // Example: _rList [5, 8] and new [7, 8]. The tops differ and the seconds
                        // match, so one Remove drops 5 and one Add puts 7 on top, giving [7, 8].
                        if (_rList[1] == equipList[1])
                        {
                            rAnimation.Remove();
                            var prop = BattlePropManager.GetInstance().GetData(equipList[0]);
                            if (prop != null)
                                rAnimation.Add(prop.Icon);
                        }
                        else if (_rList[0] == equipList[1])
                        {
                            // The old top equals the new second, so only the new top icon is added
                            // above it.
                            var prop = BattlePropManager.GetInstance().GetData(equipList[0]);
                            if (prop != null)
                                rAnimation.Add(prop.Icon);
                        }
                        else
                        {
                            // Neither old entry matches its new position, so both new icons are
                            // added, the second one first.
                            var prop = BattlePropManager.GetInstance().GetData(equipList[1]);
                            if (prop != null)
                                rAnimation.Add(prop.Icon);
                            var props = BattlePropManager.GetInstance().GetData(equipList[0]);
                            if (props != null)
                                rAnimation.Add(props.Icon);
                        }
                    }
                    // Rewritten in place; _rList already holds exactly two entries here.
                    _rList[0] = equipList[0];
                    _rList[1] = equipList[1];
                    return;
                }
                else if (_rList.Count == 1)
                {
                    // Example: _rList [8] and new [5, 8]. Here 8 becomes the second entry, so only
                    // 5 is added on top and inserted at index 0, giving [5, 8].
                    if (_rList[0] == equipList[1])
                    {
                        var prop = BattlePropManager.GetInstance().GetData(equipList[0]);
                        if (prop != null)
                            rAnimation.Add(prop.Icon);
                        _rList.Insert(0, equipList[0]);
                    }
                    else
                    {

                        var prop = BattlePropManager.GetInstance().GetData(equipList[1]);
                        if (prop != null)
                            rAnimation.Add(prop.Icon);
                        var props = BattlePropManager.GetInstance().GetData(equipList[0]);
                        if (props != null)
                            rAnimation.Add(props.Icon);
                        // _rList is rebuilt from scratch so that its order matches the slots, top
                        // first.
                        _rList.Clear();
                        _rList.Add(equipList[0]);
                        _rList.Add(equipList[1]);
                    }
                    return;
                }
                else
                {
                    // Starting from an empty display, the second icon goes in first so that the
                    // first ends up on top.
                    var prop = BattlePropManager.GetInstance().GetData(equipList[1]);
                    if (prop != null)
                        rAnimation.Add(prop.Icon);
                    var props = BattlePropManager.GetInstance().GetData(equipList[0]);
                    if (props != null)
                        rAnimation.Add(props.Icon);
                    _rList.Add(equipList[0]);
                    _rList.Add(equipList[1]);
                    return;
                }

            }
            // This point is reached only with exactly one ID, because every two-ID branch above
            // returns.
            if (equipList.Count > 0)
            {
                if (_rList.Count > 1)
                {
                    // The old second item becomes the single entry; removing the top slot moves it
                    // up.
                    if (_rList[1] == equipList[0])
                    {
                        rAnimation.Remove();
                    }
                    else
                    {
                        // Otherwise both slots are cleared and the single new icon is added.
                        rAnimation.Remove();
                        rAnimation.Remove();
                        var prop = BattlePropManager.GetInstance().GetData(equipList[0]);
                        if (prop != null)
                            rAnimation.Add(prop.Icon);
                        
                    }
                    _rList[0] = equipList[0];
                    // Remove deletes the first entry equal to the value. Example: [5, 8] with new
                    // [8] becomes [8, 8] after the overwrite, then [8].
                    _rList.Remove(_rList[1]);
                    return;
                }
                else if (_rList.Count == 1)
                {
                    // An unchanged single entry needs no slot work.
                    if (_rList[0] != equipList[0])
                    {
                        rAnimation.Remove();
                        var prop = BattlePropManager.GetInstance().GetData(equipList[0]);
                        if (prop != null)
                            rAnimation.Add(prop.Icon);
                        _rList[0] = equipList[0];
                    }
                    return;
                }
                else
                {

                    var props = BattlePropManager.GetInstance().GetData(equipList[0]);
                    if (props != null)
                        rAnimation.Add(props.Icon);
                    _rList.Add(equipList[0]);
                    return;
                }

            }
            
            else
            {
                // With no IDs left, both slots are removed and _rList is emptied, so the next list
                // starts from the empty case.
                rAnimation.Remove();
                rAnimation.Remove();
                _rList.Clear();
                return;
            }
        }

        #endregion
        /// <summary>
        /// Maps the slot object names Equipment1 and Equipment2 to index 0 or 1 and only logs that
        /// index. Any other name returns without output.
        /// </summary>
        void OnClick(GameObject go)
        {
            int i = 0;
            switch (go.name)
            {
                case ("Equipment1"):
                    i = 0;
                    break;
                case ("Equipment2"):
                    i = 1;
                    break;
                default:
                    return;
            }
            print("RequestBuy " + i);
        }
    }
}
