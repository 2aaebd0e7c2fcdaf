/*
 * Pooled idle state for buildings that, on entry, puts the model into a fixed pose and resets its
 * facing. The pose step is skipped when an animation state is already set or the building is a
 * crystal. Otherwise it plays, samples and stops every battlehit clip in turn, counting down, so
 * the pose of battlehit_1 is the one left applied. It then rotates from identity by InitRotation
 * and hands the result to RotateMove.
 */
using System;
using UnityEngine;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class BuildingIdleStatePool : TPoolClass<BuildingIdleState>
    {
        public static BuildingIdleState AutoCreate(String strAnimName)
        {
            BuildingIdleState res = BuildingIdleStatePool.AutoCreate();
            res.Init(strAnimName);
            return res;
        }
    }
    public class BuildingIdleState : CharactorIdleState
    {
        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<BuildingIdleState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }

            if (m_AniState == null && m_context.transform.animation != null&& m_context.staticData.RoleType!=xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.CHARACTOR_CRYSTAL)
            {
                int iClipsCount = m_context.transform.animation.GetClipCount();
                // Example: with 3 clips the order is battlehit_3, battlehit_2, then battlehit_1.
                for (int i = 0; i < iClipsCount; i++)
                {
                    // 播放动画
                    m_context.transform.animation.Play("battlehit_"+(iClipsCount-i));
                    // 改变动画到计算状态
                    m_context.transform.animation.Sample();
                    // 停止相关动画的播放
                    m_context.transform.animation.Stop();
                }
            }
            m_context.RotateMove(Quaternion.identity, true);
            m_context.transform.Rotate(m_context.InitRotation);
            m_context.RotateMove(m_context.transform.rotation, true);
            return true;
        }

    }
}
