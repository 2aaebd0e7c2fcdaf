/*
 * Creates summoned characters for a skill effect and supplies the pooled parameter object that
 * carries each summon's settings into the AI character manager. SummonInstEffectCmd reads summon
 * type, id, count, lifetime, angle and a forever flag from the effect data. Type 1 in PVE adds one
 * summon role through CharactorHelper. Type 2 builds a sub skill parameter per target and asks
 * AICharactorManger to create summonNumber actors for it. Each creation takes a
 * SummonInstAIAddToSceneParam from a reference pool and releases its own reference right after the
 * create call.
 */
using System;
using UnityEngine;
using xGameUtility;
using xGameData.SkillEffect;

using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameData.Skill;
using xGameData.Charactor.ConcreteCharactor.AICharactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Holds one instance of T for the whole process; AutoCreate clears and returns that same
    /// object each time, so a caller must be done with it before the next AutoCreate.
    /// </summary>
    public class TPoolClassStatic<T> where T:IClear,new()
    {
        static T __Instance;
        static TPoolClassStatic()
        {
            // For a reference type default(T) is null, so a new T is built; for a value type the
            // default value is kept.
            __Instance = (default(T) == null)?(new T()):(default(T));
        }
        static public T AutoCreate()
        {
            __Instance.Clear();
            return __Instance;
        }
    }


    class SummonInstAIAddToSceneParamPool : TRefPoolClass<SummonInstAIAddToSceneParam>
    {

    }
    /// <summary>
    /// Per-summon settings passed to CreateAddActor on top of the base AIAddToSceneParam fields.
    /// </summary>
    class SummonInstAIAddToSceneParam : AIAddToSceneParam
    {

        public float LifeTime = 0.0f;
        public int Angle = 0;
        /// <summary>
        /// 9999 is the distance used when effect param 4 is zero.
        /// </summary>
        public int maxdistance = 9999;
        public bool IsForever = true;
        public override void ReleaseRef()
        {
            // Decrements the reference count and recycles the object only when the count reaches
            // zero.
            this.nRef--;
            if (this.nRef == 0)
            {
                TPoolClass<SummonInstAIAddToSceneParam>.Recycle(this);
            }
        }
        public override void Clear()
        {
            this.LifeTime = 0.0f;
            this.Angle = 0;
            this.maxdistance = 9999;
        }
    }
    class SummonInstEffectCmd : AutoSkillEffectInvokerCmd<SummonInstEffectCmd>
    {
        public SummonInstEffectCmd()
        {
        }
        protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
        {
            return true;
        }
        protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
        {
            // A null raiser throws; an empty target list falls back to the raiser, so type 2 still
            // runs one group with the raiser as its target.
            if (null == param.raiser) { throw new System.ArgumentNullException(string.Format("Need raise DynamicActor got null")); }
            if (param.listTarget.Count <= 0)
                param.listTarget.Add(param.raiser);


            int summonType = data.GetParam(0);
            int summonID = data.GetParam(1);
            int summonNumber = data.GetParam(2);
            int LifeTime = data.GetParam(3);
            int Angle = data.GetParam(6);
            // Param 7 of 0 means forever; any other value means not forever.
            bool IsForever = data.GetParam(7) == 0 ? true : false;
            // Type 1 is handled only in PVE; in other modes a type 1 effect summons nothing here
            // and still reaches the base call.
            if (summonType == 1 && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {                
                // A pick-direction source skill spawns at the raiser's own transform, and any
                // other skill spawns at its Skilltransform; the returned character is not used
                // further.
                xGameData.Skill.SkillModel summonskill = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(param.SkillSourceType, -1);

                if (summonskill != null && summonskill.OprationType == SkillModelDefine.ESkillOperationType.ESOT_PICK_DIRECTION)
                {
                    DynamicCharactor charactor = CharactorHelper.AddSummonRole(summonID, param.raiser.transform.position, param.raiser.transform.position, param.raiser.TeamID, param, LifeTime);
                }
                else
                {
                    DynamicCharactor charactor = CharactorHelper.AddSummonRole(summonID, param.raiser.Skilltransform.position, param.raiser.Skilltransform.position, param.raiser.TeamID, param, LifeTime);
                }
               
            }
            else if (summonType == 2)
            {
                

                // Each target gets one sub parameter copied from the caller's param with only that
                // target in its list, shared by all summonNumber creations for that target.
                for (int i = 0; i < param.listTarget.Count; i++)
                {
 
                    SkillParam SubSkillparam = SkillParam.AutoCreate();
                    SubSkillparam.raiser = param.raiser;
                    SubSkillparam.loc = param.loc;
                    SubSkillparam.Targetloc = param.Targetloc;
                    SubSkillparam.SkillSourceType = param.SkillSourceType;
                    SubSkillparam.SkillIntanceID = param.SkillIntanceID;
                    SubSkillparam.EffectIntanceID = param.EffectIntanceID;
                    SubSkillparam.listTarget.Clear();
                    SubSkillparam.listTarget.Add(param.listTarget[i]);
                    SubSkillparam.EffectAngle = param.EffectAngle;
                    // A summonNumber of 0 or less creates nothing for the target.
                    for (int k = 0; k < summonNumber; k++)
                    {
                        // With a nonzero angle the AI data is looked up first; missing data logs
                        // an error and skips that summon.
                        if (Angle != 0)
                        {

                            AICharactorData chardata = TSingleton<AICharactorDataMgr>.GetInstance().GetCharactorData(summonID);
                            if (chardata == null)
                                DevDebug.LogError(string.Format("Fail to find {0} aidata", summonID));
                            else
                            {
                                SummonInstAIAddToSceneParam addsummon = TRefPoolClass<SummonInstAIAddToSceneParam>.AutoCreate();
                                addsummon.skillParam = SubSkillparam;
                                addsummon.LifeTime = LifeTime;
                                addsummon.IsForever = IsForever;
                                // MoveType 8 gives every member the full Angle; other move types
                                // spread the members evenly across it.
                                if (chardata.MoveType == 8)
                                {
                                    addsummon.Angle = Angle;
                                }
                                else
                                {
                                    // Example: Angle 90 and summonNumber 4 give Angle1 3 and a
                                    // step of 30, so k = 0..3 get -45, -15, 15, 45; a single
                                    // summon clamps Angle1 to 1 to avoid dividing by zero and gets
                                    // -45.
                                    int Angle1 = summonNumber - 1 <= 0 ? 1 : summonNumber - 1;
                                    addsummon.Angle = -(Angle / 2) + (Angle / Angle1) * k;
                                }

                                addsummon.GroupMemberCount = summonNumber;
                                if (!AICharactorManger.GetInstance().CreateAddActor(summonID, param.raiser, addsummon))
                                {
                                }
                                // Raises the shared sub parameter's EffectIntanceID by one after
                                // each angled summon; the branch without an angle leaves it as
                                // copied.
                                SubSkillparam.EffectIntanceID++;
                                // Released right after the create call, whatever that call
                                // returned.
                                addsummon.ReleaseRef();
                            }
                        }else
                        {
                            SummonInstAIAddToSceneParam addsummon = TRefPoolClass<SummonInstAIAddToSceneParam>.AutoCreate();
                            addsummon.skillParam = SubSkillparam;
                            addsummon.LifeTime = LifeTime;
                            addsummon.GroupMemberCount = summonNumber;
                            addsummon.IsForever = IsForever;
                            // Param 4 replaces the 9999 default only when it is nonzero.
                            if(data.GetParam(4) != 0)
                                addsummon.maxdistance = data.GetParam(4);
                            bool ret = AICharactorManger.GetInstance().CreateAddActor(summonID, param.raiser, addsummon);
                            addsummon.ReleaseRef();
                            if (!ret)
                            {
                            }
                        }
                    }

                }
            }
            // Both summon types end with the base class result.
            return base._CmplEffect(data, param);
        }
    }

}
