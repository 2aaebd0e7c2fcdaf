/*
 * Holds the ids and effect data for one buff instance and works out its duration when it is built.
 * If the target is found and the effect is a debuff (EBT_SUFFER), the ConsistTime duration is
 * shortened by the target's SUSPENDED_DAMAGE_REDUCTION percentage. The result is written back to
 * the data's RealConsistTime. Null data leaves both timers at 0, but the ids are still recorded.
 */
using System;

using xGameData.SkillEffect;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action
{
    sealed public class BaseBuffParam:IDisposable
    {
        /// <summary>
        /// The private parameterless constructor forces callers to supply effect data and ids.
        /// </summary>
        private BaseBuffParam() { }

        public BaseBuffParam(SkillEffectData data, int intanceID, int iCreatorID, int TargetID, int skillID = 0, int skillintanceid = 0)
        {
            if (data != null)
            {
                DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(TargetID);
                m_data = data;
                fLastedTime = data.ConsistTime;
                fCDTime = data.LoopInterval;
                //如果是减益BUFFER，计算一下持有者是否有相应百分比减少
                if (charactor != null)
                {
                    if (data.BuffDisType == SkillEffectDataDefine.EBuffType.EBT_SUFFER)
                    {
                        int iBodyAdvPercent = 0;
                        if (charactor.DynamicData.GetValue((int)CharactorDataDefine.CHARACTOR_EXT_ATTR.SUSPENDED_DAMAGE_REDUCTION, out iBodyAdvPercent))
                        {
                            // The percentage is divided as a float, so 25 turns a 10 s duration
                            // into 10 × 0.75 = 7.5 s, and 100 gives 0.
                            fLastedTime *= (1 - iBodyAdvPercent / 100.0f);
                        }
                    }
                }
                
            }
            if (data != null)
            {
                // Stores the adjusted duration on the passed data object itself.
                data.RealConsistTime = fLastedTime;
            }
            m_CreatorID = iCreatorID;
            m_TargetID = TargetID;
            m_CreateSkillID = skillID;
            m_EffectIntanceID = intanceID;
            m_SkillIntanceID = skillintanceid;
        }

        public void Dispose()
        {
            // Only drops the data reference; the ids can still be read after disposal.
            m_data = null;
        }

        public int CreatorID
        {
            get{ return m_CreatorID;}
        }

        public int BuffIntanceID
        {
            get { return m_EffectIntanceID; }
        }

        public int CreatorSkillID
        {
            get { return m_CreateSkillID; }
        }

        public int SkillIntanceID
        {
            get { return m_SkillIntanceID; }
            
        }
        
        public int TargetID
        {
            get{ return m_TargetID;}
        }

        public SkillEffectData Data
        {
            get { return m_data; }
        }

        public float fLastedTime;
        public float fCDTime;
		
        private int 	 m_CreatorID;	//效果人
        private int      m_TargetID;
        private int      m_CreateSkillID;
        private int      m_EffectIntanceID;
        private int      m_SkillIntanceID;
        private SkillEffectData m_data;
    }
}
