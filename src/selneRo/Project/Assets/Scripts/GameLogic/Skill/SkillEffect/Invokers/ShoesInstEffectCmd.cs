/*
 * Fires a chain of skill effects whose ids come from a '|'-separated string supplied by
 * ShowOrderManager, not from the effect data. Each id is parsed and invoked in order with the
 * caller's skill parameters.
 */
using System;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using xGameData.Charactor.ConcreteCharactor.AICharactor;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.AIObject;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class ShoesInstEffectCmd : AutoSkillEffectInvokerCmd<ShoesInstEffectCmd>
    {
        public ShoesInstEffectCmd()
        {
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            string luaEffectidstr = string.Empty;
            luaEffectidstr = xGameUtility.TSingleton<ShowOrderManager>.GetInstance().GetShoeLuaEffectid();
            // An empty string returns false; otherwise true after every id is invoked, and a piece
            // that is not an integer makes int.Parse throw partway through the chain.
            if (luaEffectidstr.Length > 0)
            {
                int effectid = 0;
                string[] effectids = luaEffectidstr.Split('|');
                for (int i = 0; i < effectids.Length; i++)
                {
                    effectid = 0; effectid = int.Parse(effectids[i]);
                    xGameUtility.TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(effectid, param);
                }
                return true;
            }
            return false;
        }
    }

}
