/*
 * Shows a countdown panel that counts whole seconds down from a configured maximum. Start reads
 * six parameters and computes the starting count, then takes the CDTimePanel UI object from the
 * cache pool and attaches it under HPRoot.sOtherGo. Update ticks the count once per accumulated
 * second while the presence of a watched buff on the carrier matches a configured flag, and hides
 * the panel otherwise. The panel's InitData and UpdateCDTime methods are found by name and called
 * through reflection. Stop hides the panel and returns the object to the pool.
 */
#region Using Directives

using System.Reflection;

using UnityEngine;

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility.Helper;

using Object = UnityEngine.Object;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    //持续时间BUFF CD倒计时
    public class BuffBaseAction55 : DynamicActorBuff
    {
        /// <summary>
        /// Countdown maximum in seconds; parameter 0 is in milliseconds, so 15000 becomes 15.
        /// </summary>
        private float CDMaxTime = 0;
        /// <summary>
        /// Above lastCDtime, the panel shows only on counts whose remainder by this interval is 0
        /// or 1. A value of 0 makes the integer % throw DivideByZeroException.
        /// </summary>
        private int CDInterValTime = 0;
        /// <summary>
        /// At or below this count (and above 0) the panel shows on every tick.
        /// </summary>
        private int lastCDtime = 0;
        /// <summary>
        /// Transform of the pooled panel; while it is null, ActiveCDTimePanel recycles the object
        /// instead of updating it.
        /// </summary>
        private Transform hpPanelT;
        private GameObject m_uiObject;
        /// <summary>
        /// Seconds accumulated toward the next one-second tick.
        /// </summary>
        private float addTime = 0f;
        private float mNowTime = 0;
        private int buffID;
        /// <summary>
        /// The countdown ticks only while HasBuff equals this flag. Parameter 3 equal to 1 means
        /// "tick while the watched buff is present"; any other value means "tick while it is
        /// absent".
        /// </summary>
        private bool haveBuffBShow = false;
        private int currCDTime;
        /// <summary>
        /// When false, no panel is created for a carrier on the enemy team.
        /// </summary>
        private bool bEnemyShow = true;
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;
            if (Context == null)
            {
                return;
            }
            // Any time past 1 second is dropped when the accumulator resets. Example: frames of
            // 0.6 and 0.6 give 1.2, the count drops by one, and the extra 0.2 is lost.
            if (Context.BuffMgr.HasBuff(buffID, Context.InstanceID) == haveBuffBShow)
            {
                addTime += fElpaseTime;
                if (addTime >= 1)
                {
                    addTime = 0;
                    currCDTime -= 1;
                    UpdateCDTime(currCDTime);
                }
            }
            else
            {
                // While the buff condition does not match, the panel is hidden with a count of 0.
                ActiveCDTimePanel(0, false);
            }

            //持续时间到达
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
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
            _Reset();
            CDMaxTime = Data.GetParam(0) * 0.001f;
            CDInterValTime = Data.GetParam(1);
            lastCDtime = Data.GetParam(2);
            haveBuffBShow = Data.GetParam(3) == 1;
            buffID = Data.GetParam(4);
            bEnemyShow = Data.GetParam(5) == 1;

            // In PVP, time already elapsed is subtracted. Example: CDMaxTime 15 and CurPastTime
            // 4.4 give RoundToInt(10.6) = 11; other modes start at 15.
            if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP)
            {
                currCDTime = Mathf.RoundToInt(CDMaxTime - CurPastTime);
            }
            else
            {
                currCDTime = Mathf.RoundToInt(CDMaxTime);
            }

            // This returns before the panel is created. hpPanelT stays null, so every later
            // ActiveCDTimePanel call returns early.
            if (Context != null && Context.TeamID == LevelInfoManager.GetInstance().EnmyTeamID && !bEnemyShow)
            {
                return true;
            }
            InitCDtimePanel();
            //showPanel && haveBuff
            if (Context.BuffMgr.HasBuff(buffID, Context.InstanceID) == haveBuffBShow && Mathf.RoundToInt(CDMaxTime) == lastCDtime)
            {
                UpdateCDTime(Mathf.RoundToInt(CDMaxTime));
            }
            return true;
        }


        public override void Stop()
        {
            // The panel is hidden before its object goes back to the pool.
            ActiveCDTimePanel(0, false);
            if (m_uiObject != null)
            {
                GameObjectCacheMgr.GetInstance().RecycleObject(m_uiObject);
            }
            hpPanelT = null;
            m_uiObject = null;
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction55();
        }

        private void InitCDtimePanel()
        {
           
            // Taken from the cache pool; if it is null, no panel is set up.
            m_uiObject = GameObjectCacheMgr.GetInstance().GetObjectUI("UIPrefab/CDTimePanel", Vector3.zero, true) as GameObject;
          
            if (m_uiObject != null)
            {
                hpPanelT = m_uiObject.transform;
                xGameObjectUtility.xGameAddChildImp(HPRoot.sOtherGo, m_uiObject);
              
                if (null == hpPanelT)
                {
                    Debug.LogError("InitCDtimePanel  查找CDTimePanel失败");
                    if (m_uiObject != null)
                    {
                        GameObjectCacheMgr.GetInstance().RecycleObject(m_uiObject);
                    }
                    m_uiObject = null;
                    return;
                }
                // The component is found by its type name. InitData is looked up with the
                // DynamicCharactor.DynamicCharactorTypes signature and called with the carrier. If
                // either the component or the method is missing, the call is skipped.
                Component com = hpPanelT.GetComponent("CDTimePanel");
                if (com != null)
                {
                    MethodInfo method = com.GetType().GetMethod("InitData", DynamicCharactor.DynamicCharactorTypes);
                    if (method != null)
                    {
                        method.Invoke(com, new object[] { Context });
                    }
                }
            }
        }

        private void UpdateCDTime(int nowTime)
        {
            // Example with lastCDtime 5 and interval 10: counts 21, 20, 11 and 10 show, while 15
            // and 9 stay hidden. Counts 5 down to 1 always show, and 0 or below hides the panel.
            bool active = false;
            if (nowTime > lastCDtime)
            {
                //当前时间大于配置表时间
                if (nowTime % CDInterValTime == 0 || nowTime % CDInterValTime == 1)
                {
                    active = true;
                }
            }
            else if (nowTime > 0)
            {
                active = true;
            }
            else
            {
                mNowTime = 0;
                active = false;
            }

            // Hides the panel whenever the carrier is dead, whatever the count.
            if (Context != null && Context.Alive.Value == false)
            {
                active = false;
            }
            ActiveCDTimePanel(nowTime, active);
        }

        private void ActiveCDTimePanel(int nowTime, bool active)
        {
            //激活动态添加的panel
            if (null == hpPanelT)
            {
                // Without a panel transform the object can't be driven, so it is returned to the
                // pool.
                if (m_uiObject != null)
                {
                    GameObjectCacheMgr.GetInstance().RecycleObject(m_uiObject);
                }
                m_uiObject = null;
                return;
            }
            Component com = hpPanelT.GetComponent("CDTimePanel");
            if (com != null)
            {
                // UpdateCDTime(int, bool) is looked up by reflection on every call.
                MethodInfo method = com.GetType().GetMethod("UpdateCDTime", new[] { typeof(int), typeof(bool) });
                if (method != null)
                {
                    method.Invoke(com, new object[] { nowTime, active });
                }
            }
        }
        private void _Reset()
        {
            m_fCurLastTime = 0;
            CDMaxTime = 0;
            CDInterValTime = 0;
            lastCDtime = 0;
            addTime = 0;
            mNowTime = 0;
        }

        /// <summary>
        /// Re-reads the timing parameters, but currCDTime, the watched buff ID and both show flags
        /// keep their current values.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0;
            CDMaxTime = Data.GetParam(0) * 0.001f;
            CDInterValTime = Data.GetParam(1);
            lastCDtime = Data.GetParam(2);
            addTime = 0;
            mNowTime = 0;
        }
    }
}
