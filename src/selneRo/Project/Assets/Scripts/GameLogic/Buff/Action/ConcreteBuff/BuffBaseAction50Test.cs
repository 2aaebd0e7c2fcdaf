/*
 * While the buff lasts, the animation for one id on this character instance is replaced by the
 * name looked up for a second animation type of the same role. Start reads both ids from params 0
 * and 1 and registers the swap, failing if registration fails. Stop unregisters the same name when
 * the character is still valid, then resets. The buff ends when its lasted time runs out; a
 * non-positive lasted time keeps it until something else stops it.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;
using xGameEngine.FX;
/// <summary>
/// Buff基础行为 动作变更
/// </summary>
namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Swaps one animation id for another for this instance while the buff lasts; Stop removes the
    /// swap.
    /// </summary>
    public class BuffBaseAction50Test : DynamicActorBuff
    {
        public BuffBaseAction50Test()
        {
            
        }
        #region 成员
        /// <summary>
        /// 19 is the default that _Reset restores for both ids.
        /// </summary>
        int m_AnimNumID = 19;   //require int
        int m_ChangeAnimNumID = 19;//require int
        /// <summary>
        /// Kept from Start so Stop removes exactly the name that was registered.
        /// </summary>
        string m_ChangeString = string.Empty;
        #endregion

        #region 继承

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_NONE)
            {
                return;
            }
              
            //更新
            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }
        }

        public override bool Start(selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            bool bRet = base.Start(param);
            if (!bRet)
            {
                return false;
            }
            //复位
            _Reset();

            //计算参数

            m_AnimNumID = Data.GetParam(0);
            m_ChangeAnimNumID = Data.GetParam(1);
            // The replacement name is resolved for the character's role using the type from param
            // 1, with 0 as the third argument.
            m_ChangeString = TSingleton<CharactorAnimationDataMgr>.GetInstance().GetAnimationName(Context.staticData.RoleID, (CharactorAnimType)m_ChangeAnimNumID,0);
            // If the swap cannot be registered, the buff does not start.
            if (!TSingleton<CharactorAnimationDataMgr>.GetInstance().SetChangeAnimationName(Context.staticData.RoleID, m_AnimNumID, m_ChangeString, Context.InstanceID))
           
            {
                return false;
            }
            return true;
        }

        public override void Stop()
        {
            if (CharactorHelper.IsValid(Context))
            {
                // The removal result is ignored. Stop resets and stops either way.
                if (!TSingleton<CharactorAnimationDataMgr>.GetInstance().DelChangeAnimationName(Context.staticData.RoleID, m_AnimNumID, m_ChangeString, Context.InstanceID))
                {
                }
            }

            // 重置
            _Reset();
           
            base.Stop();
        }
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction50Test();
        }

        #endregion

        #region 功能
        /// <summary>
        /// Runs at the end of Stop and near the start of Start, after base.Start succeeds, so every
        /// run begins with both ids at 19 and an empty name.
        /// </summary>
        private void _Reset()
        {
            m_fCurLastTime = 0;

            //重置
            m_ChangeAnimNumID = 19;
            m_AnimNumID = 19;
            m_ChangeString = string.Empty;
        }

        /// <summary>
        /// A refresh only restarts the timer. The registered swap stays in place.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
        }

        #endregion

    }
}
