/*
 * Plays a looping effect on the carrier when the buff starts, then moves that effect object every
 * frame. Each frame the object turns toward the carrier, walks toward it using the carrier's speed
 * attribute, and cross-fades between a run clip and a stand clip depending on distance. Start
 * plays the effect whose ID is parameter 0. Update drives the object until the lasted time runs
 * out. Stop hands the loop effect back and clears the cached state, so the next Start fetches a
 * fresh Animation from the new object.
 */
#region Using Directives

using UnityEngine;

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using xGameEngine.FX;

using xGameUtility.Helper;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    //BUFF动作-创建怪物
    public class BuffBaseAction52 : DynamicActorBuff
    {
        /// <summary>
        /// Effect table ID read from parameter 0 in Start; _Reset puts it back to 0.
        /// </summary>
        private int m_EffectID = 0;
        /// <summary>
        /// Handle returned by PlayEffect; it is passed to RemoveLoopEffect in Stop.
        /// </summary>
        private FXActor m_Fx;
        /// <summary>
        /// Animation component of the effect object, fetched on the first Update that finds the
        /// object active, then reused.
        /// </summary>
        private Animation m_anim;
        public override void Update(float fElpaseTime)
        {

            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            // Only counts while the buff is running; it is compared with m_param.fLastedTime at
            // the end of Update.
            m_fCurLastTime += fElpaseTime;
          
            // m_Fx comes straight from PlayEffect and is null when the
            // effect could not be created.
            if (null != m_Fx && null != m_Fx.EffectGameObject && m_Fx.EffectGameObject.activeSelf)
            {
                // The lookup happens here rather than in Start because the effect object may not
                // be active yet when PlayEffect returns.
                if (null == m_anim)
                {
                    m_anim = m_Fx.EffectGameObject.GetComponent<Animation>();
                }
                if (null !=m_anim)
                {
                    // The y component is zeroed after normalizing, so only the horizontal facing
                    // changes and the object never tilts up or down.
                    Vector3 dir = (Context.transform.position - m_Fx.EffectGameObject.transform.position).normalized;
                    dir.y = 0;
                    m_Fx.EffectGameObject.transform.forward = dir;
                    // Passes the carrier's position with its collider radius, the effect position
                    // with radius 0, and a range of 4. Inside that range the object idles; outside
                    // it advances.
                    if (xGameObjectUtility.DistanceInScopeWithOutHigh(Context.transform.position, Context.colliderRaidus, m_Fx.EffectGameObject.transform.position, 0f, 4f))
                    {
                        // The clip is checked first so the cross-fade is not restarted every
                        // frame.
                        if (m_anim.IsPlaying("battlestand") == false)
                        {
                            m_anim.CrossFade("battlestand");
                        }
                    }
                    else
                    {
                        int speed = 0;
                        // The speed attribute is divided by 100, so a value of 350 moves the
                        // object 3.5 units per second. Movement is scaled by Unity's
                        // Time.deltaTime, not by fElpaseTime.
                        Context.DynamicData.GetValue((int)eActorDynamicAttr.CEAT_COL_DIS_SPEED, out speed);
                        m_Fx.EffectGameObject.transform.position += m_Fx.EffectGameObject.transform.forward * (speed / 100f) * Time.deltaTime;
                        if (m_anim.IsPlaying("battlerun") == false)
                        {
                            m_anim.CrossFade("battlerun");
                        }
                    }
                }
                
            }
            //持续时间到达
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                // A zero or negative fLastedTime means the buff never expires on its own.
                // base.Update runs again after the state change, so the base class sees the
                // stopped state in this same frame.
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }
        }

        public override bool Start(BaseBuffParam param)
        {

            if (!base.Start(param))
            {
                return false;
            }
            // Runs before the parameter is read, so an Animation cached from a previous run is not
            // reused.
            _Reset();
            m_EffectID = Data.GetParam(0);



            // The effect follows the carrier's transform and takes its scale, quality, team and
            // skin from the carrier.
            FXParam effectParam = FXParam.AutoCreate();
            effectParam.targetTrans = Context.transform;
            effectParam.iPlayerInstID = Context.InstanceID;
            effectParam.audioSource = Context.audio;
            effectParam.iScale = Context.staticData.EffectScale;
            //暂时不用区分己方和敌方
            effectParam.IsMian = LevelInfoManager.GetInstance().GetMainHeroMasterID() == Context.OwnerID;
            effectParam.iQuality = (int)QualityManager.GetInstance().QualitySetter;
            effectParam.onAttachToParent = Context.GetAttachSfxHandler();
            effectParam.TargetType = (int)Context.staticData.RoleType;
            effectParam.teamId = Context.TeamID;
            effectParam.skinId = Context.SkinID;

            float fDurTime = 0;
            m_Fx = FXController.GetInstance().PlayEffect(m_EffectID, effectParam, out fDurTime);
       
            return true;
        }


        public override void Stop()
        {
            // Called before m_Fx is cleared so the looping effect is handed back to the
            // controller.
            FXController.GetInstance().RemoveLoopEffect(m_Fx);
            m_Fx = null;
            _Reset();
            base.Stop();
        }
        /// <summary>
        /// Returns a fresh instance with default fields; no running state is copied.
        /// </summary>
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction52();
        }

        private void _Reset()
        {
            m_fCurLastTime = 0;
            m_EffectID = 0;
            m_anim = null;
        }

        /// <summary>
        /// Only rewinds the timer; the effect and its cached animation stay as they are.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0;

        }
    }
}
