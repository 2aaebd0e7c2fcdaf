/*
 * Launches a damage chain. For each target up to MaxCounter, the invoker packs the effect params
 * into a DamageTransParam and wraps it with the skill param. It then asks the AI manager to spawn
 * an actor of the param-0 role that carries them. When a hit from the chain is processed, Process
 * looks up the effect by source ID. It routes the damage already in the DamageInfo to the
 * physical, magical or true-damage handler chosen by param 5.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using static selneRo.Project.Assets.Scripts.DataManager.AbnormalAction.AbnormalActionDefine;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using static xGameData.SkillEffect.SkillEffectDataDefine;
using selneRo.AIObject.AICharactorController.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Settings carried by the spawned object that passes damage along from target to target.
    /// </summary>
    public class DamageTransParam
    {
        /// <summary>
        /// Null when the raiser was its own target.
        /// </summary>
        public DynamicCharactor firstTarget;
        public int maxTransmitCount = 1;
        /// <summary>
        /// True when param 8 is 0, and false for any nonzero value.
        /// </summary>
        public bool isAttackSametarget = true;
        public bool attackFriendlyArmy;
        /// <summary>
        /// Param 3 divided by 1000, so 2500 gives 2.5.
        /// </summary>
        public float transmitRadius;
        public int damageIncreaseRate;
        public int damageType;
        public int damageValue;
        public int skillEffectId;
        public int fristAttackHero;
        /// <summary>
        /// Raw param 9, stored as given.
        /// </summary>
        public int endeffect;
    }

    /// <summary>
    /// Carries the damage settings through the scene-add call to the spawned actor.
    /// </summary>
    public class DamgeTransAIAddToSceneParam : AIAddToSceneParam
    {
        public DamageTransParam damageParam;
    }
    class DamageTransmitInstCmd : AutoSkillEffectInvokerCmd<DamageTransmitInstCmd>
    {

        public DamageTransmitInstCmd()
        {

        }

        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
             return true;
        }



        /// <summary>
        /// Applies a chained hit using the damage already in info, with the type taken from param
        /// 5: physics, magic or absolute. Any other type logs an error and fails.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            SkillEffectData data;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out data))
            {
                DevDebug.LogError(string.Format("Skill effect {0} : fail to find data", info.iSourceID));
                return false;
            }

            // Param 5 also fills damageType when the chain is created, so the stored type and this
            // branch read the same value.
            int nHARMTYPE = data.GetParam(5);
            if (nHARMTYPE == (int)EORIGINAL_HARM_TYPE.EOHT_PHYSICS)
            {
                // The amount already in info.iDamage is the base damage, and the other numeric
                // arguments are zero.
                return DirectADInstEffectCmd.ProcessAD(info, 0, info.iDamage, 0, 0);
            }
            else if (nHARMTYPE == (int)EORIGINAL_HARM_TYPE.EOHT_MAGIC)
            {
                return DirectAPInstEffectCmd.ProcessAP(info, 0, info.iDamage, 0, 0);
            }
            else if (nHARMTYPE == (int)EORIGINAL_HARM_TYPE.EOHT_ABSOLUTE)
            {
                return RealDamageInstEffectCmd.ProcessRealDamage(info, info.iDamage);
            }
            else
            {
                DevDebug.LogError(string.Format("Skill effect {0} : parameter is incorrect", info.iSourceID));
                return false;
            }
        }

        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            if (null == param.raiser)
            {
                throw new System.ArgumentNullException("Need raise DynamicActor got null");
            }

            if (param.listTarget.Count <= 0)
            {
                // The added raiser makes the loop run once, and the raiser check below then leaves
                // firstTarget null for it.
                param.listTarget.Add(param.raiser);
            }
       
            // For example, 4 targets with MaxCounter 2 spawn two chains. MaxCounter 0 spawns none
            // and goes straight to the base completion.
            int targetCount = System.Math.Min(param.listTarget.Count, data.MaxCounter);
            for (int i = 0; i < targetCount; i++)
            {
                // Read inside the loop, but the value is the same for every target.
                int  AIRoleID = data.GetParam(0);
                DynamicCharactor missileTarget = param.listTarget[i];
                // When the raiser is its own target, no first target is set, so the chain has to
                // find one.
                if (param.raiser == param.listTarget[i])
                {
                    missileTarget = null;
                }
                // A new settings object is built for each target, so each spawned chain has its
                // own instance.
                DamageTransParam damageParam = new DamageTransParam
                {
                    firstTarget = missileTarget,
                    maxTransmitCount = data.GetParam(1),
                    attackFriendlyArmy = data.GetParam(2) == 1 ? true : false,//是否攻击友军
                    transmitRadius = data.GetParam(3)/1000.0f,//传递范围
                    damageIncreaseRate = data.GetParam(4),// 每次传递伤害增加百分比
                    damageType = data.GetParam(5),//伤害类型
                    damageValue = data.GetParam(6),//伤害值
                    fristAttackHero = data.GetParam(7),//首个攻击英雄
                    isAttackSametarget = data.GetParam(8) == 0 ? true : false,//是否攻击相同目标
                    skillEffectId = data.ID,
                    endeffect = data.GetParam(9),
                };

                DamgeTransAIAddToSceneParam addToscenePrama = new DamgeTransAIAddToSceneParam();
                addToscenePrama.skillParam = param;
                addToscenePrama.damageParam = damageParam;
                // Creating the spawned object hands the settings on. The first failure stops the
                // remaining targets and skips base completion.
                bool result = AICharactorManger.GetInstance().CreateAddActor(AIRoleID, param.raiser,addToscenePrama);
              
                if (!result)
                {
                    return false;
                }



            }


            return base._CmplEffect(data, param);
        }
    }
}
