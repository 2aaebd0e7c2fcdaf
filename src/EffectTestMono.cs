/*
 * Holds inspector-set character IDs and a Value for manually exercising combat systems. Each
 * handler looks up characters by ID through DynamicCharactorMgr and returns quietly if a lookup
 * fails. The effect handler invokes a skill effect with Value as its first argument. The shop
 * handlers pass Value to battle-shop buy or sell requests.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;

class EffectTestMono : MonoBehaviour
{
    public int RaiserID = 0;
    public int TargetID = 0;
    public int Value = 0;
    public string ReceiverName = string.Empty;
    public string Title = string.Empty;
    public string Msg = string.Empty;
    public int Item1ID = 0;
    public int Item1Count = 0;
    public int Item2ID = 0;
    public int Item2Count = 0;
    public int Item3ID = 0;
    public int Item3Count = 0;

    void _OnAddEffect()
    {
        // A Value of zero is treated as unset and stops the handler before any character lookup.
        if (Value == 0)
        {
            return;
        }

        DynamicCharactor raiser = DynamicCharactorMgr.GetInstance().FindCharactor(RaiserID);
        if (raiser == null)
        {
            return;
        }

        DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(TargetID);
        if (target == null)
        {
            return;
        }

        // The skill context carries exactly one raiser and one target, and InvokeEffect is given
        // Value as its first argument together with that context.
        SkillParam skillParam = SkillParam.AutoCreate();
        skillParam.raiser = raiser;
        skillParam.listTarget.Add(target);

        bool r1 = TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(Value, skillParam);
    }

    void _OnAddTag()
    {
        if (Value == 0)
        {
            return;
        }

        DynamicCharactor raiser = DynamicCharactorMgr.GetInstance().FindCharactor(RaiserID);
        if (raiser == null)
        {
            return;
        }
    }

    void _OnAddTrigger()
    {
        if (Value == 0)
        {
            return;
        }

        DynamicCharactor raiser = DynamicCharactorMgr.GetInstance().FindCharactor(RaiserID);
        if (raiser == null)
        {
            return;
        }
    }

    /// <summary>
    /// There is no Value check here, unlike the effect handlers, so zero is passed straight through
    /// to the shop request.
    /// </summary>
    void _OnRequestBuyBattleItem()
    {
        DynamicCharactor raiser = DynamicCharactorMgr.GetInstance().FindCharactor(RaiserID);
        if (raiser == null)
        {
            return;
        }

        TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestBuyBattleShopItem(raiser, Value);
    }

    void _OnRequesSellBattleItem()
    {
        DynamicCharactor raiser = DynamicCharactorMgr.GetInstance().FindCharactor(RaiserID);
        if (raiser == null)
        {
            return;
        }

        TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestSellBattleShopItem(raiser, Value);
    }
}
