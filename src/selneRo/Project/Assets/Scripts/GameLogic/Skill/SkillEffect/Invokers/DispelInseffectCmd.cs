/*
 * Removes buffs from the skill's targets, either by buff ID or by type, as set by effect parameter
 * 0. Parameters 1–9 supply the IDs or types, and zeros are ignored. The list is rebuilt on each
 * _CmplEffect call and then read by _CleanBuffEffect for each target. When there are no targets,
 * the raiser is added to the caller's target list and dispels itself.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    #region Using

    using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using System.Collections.Generic;
    using xGameData.SkillEffect;

    using xGameData.Charactor;
    using xGameUtility;

    #endregion

    class DispelInseffectCmd
        : AutoSkillEffectInvokerCmd<DispelInseffectCmd>
    {
        /// <summary>
        /// The numeric values of effect parameter 0 map in declaration order: 0 is by type, 1 is by
        /// ID.
        /// </summary>
        internal enum DispleMethod
        {
            Disple_By_Type,
            Disple_By_ID,
        }

        List<int> m_SkillIdList = new List<int>();

        public DispelInseffectCmd()
        {
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (param.raiser == null)
            {
                DevDebug.LogError("Need raise DynamicActor got null");
                return false;
            }
            if (param.listTarget.Count <= 0)
            {
                // This changes the caller's list, so the raiser remains a target after this call.
                param.listTarget.Add(param.raiser);
            }

            m_SkillIdList.Clear();
            DispleMethod iDispleMethod = (DispleMethod)data.GetParam(0);
            for (int i = 1; i < 10; ++i)
            {
                int targetParam = data.GetParam(i);
                if (targetParam != 0)
                {
                    m_SkillIdList.Add(targetParam);
                }
            }

            int iCounter = 0;
            for (int i = 0; i < param.listTarget.Count; ++i)
            {
                // A dead raiser skips every target, and no skipped target counts toward
                // MaxCounter.
                if (!param.raiser.Alive.Value)
                {
                    continue;
                }

                _CleanBuffEffect(param.listTarget[i], data, iDispleMethod);

                iCounter++;
                if (iCounter >= data.MaxCounter)
                {
                    break;
                }
            }

            return base._CmplEffect(data, param);
        }

        /// <summary>
        /// By ID, a buff is removed only if the role has it, its effect data exists and CanDispel
        /// is true. By type, each value is handed straight to Displebuff.
        /// </summary>
        private void _CleanBuffEffect(DynamicCharactor role, SkillEffectData data, DispleMethod method)
        {
            for (int i = 0; i < m_SkillIdList.Count; ++i)
            {
                if (method == DispleMethod.Disple_By_ID)
                {
                    if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(role.InstanceID, m_SkillIdList[i]))
                    {
                        SkillEffectData effectData = null;
                        TSingleton<SkillEffectDataManager>.GetInstance().GetData(m_SkillIdList[i], out effectData);
                        if (effectData == null)
                        {
                            continue;
                        }
                        if (!effectData.CanDispel)
                        {
                            continue;
                        }
                        TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(role.InstanceID, m_SkillIdList[i], role.InstanceID);
                    }
                }
                else if (method == DispleMethod.Disple_By_Type)
                {
                    TSingleton<CharactorBuffActionMgr>.GetInstance().Displebuff(role.InstanceID, m_SkillIdList[i]);
                }
            }
        }
    }
}
