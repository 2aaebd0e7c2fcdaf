/*
 * Turns a skill effect's first parameter into a list of further effect ids through a Lua package,
 * then fires each of those effects with the same skill parameters. _CmplEffect relies on
 * GetLuaEffectid, which lazily fetches one Lua state shared by every instance of the class and
 * reads a string from it.
 */
using System;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.SkillEffect;
using xGameData.Charactor.ConcreteCharactor.AICharactor;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.AIObject;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    class InvkeLuaInstEffectCmd44 : AutoSkillEffectInvokerCmd<InvkeLuaInstEffectCmd44>
    {
        /// <summary>
        /// Shared by all instances; it stays null until the first GetLuaEffectid call fetches it.
        /// </summary>
        private static xGameUtility.Unilua.xGameLuaMgr m_luaState;
        public InvkeLuaInstEffectCmd44()
        {
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {

            string luaEffectidstr = string.Empty;
            luaEffectidstr = GetLuaEffectid(data.GetParam(0));
            // An empty string means no effects, so the method returns false; otherwise it returns
            // true after the loop.
            if (luaEffectidstr.Length > 0)
            {
                int effectid = 0;
                // Example: "101|102" invokes 101 and then 102; int.Parse throws on any piece that
                // is not an integer, including the empty piece a trailing '|' leaves.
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
        static InvkeLuaInstEffectCmd44()
        {
        }
        private string GetLuaEffectid(int effectID)
        {
            string luaEffectid = string.Empty;
            if (null == m_luaState)
            {
                // NEW 独立出Lua的Package,方便释放内存
                m_luaState = xGameUtility.TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage("InstantEffect");
            }
            // Pushes the Effect_main global and then the id, reads stack index 1 as a string and
            // pops one value.
            m_luaState.GetGlobal("Effect_main");
            m_luaState.PushInteger(effectID);
            luaEffectid = m_luaState.ToString(1);
            m_luaState.Pop(1);
            return luaEffectid;
        }

    }

}
