/*
 * Plays clips on a legacy Animation component, either one clip forward or in reverse or several
 * clips in sequence. It is reached through a lazily created shared instance, and Dispose drops
 * that instance so the next access builds a new one.
 */
using UnityEngine;

namespace selneRo.Project.Helper
{
    public class UIAnimationHelper
        :System.IDisposable
    {
        static private UIAnimationHelper _instance;
        /// <summary>
        /// 驱动管理器
        /// </summary>
        static public UIAnimationHelper Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UIAnimationHelper();
                }
                return _instance;
            }
        }

        public void Dispose()
        {
            _instance = null;
        }

        /// <summary>
        /// 对一个动画对象播放动画
        /// </summary>
        /// <param name="anim">动画对象</param>
        /// <param name="animName">动画名称</param>
        /// <param name="bForward">播放方向</param>
        /// <param name="fSpeed">动画播放的速度</param>
        public void PlayAnimation(Animation anim, string animName, bool bForward = true, float fSpeed = 1f)
        {
            // The clip lookup yields null for a name the component does not hold, which sends the
            // call to the "name" error below.
            if (anim != null && anim.animation[animName] != null)
            {
                if (bForward == true)
                {
                    anim.animation[animName].time = 0;
                    anim.animation[animName].speed = fSpeed;
                    anim.Play(animName);
                }
                else
                {
                    // Reverse playback starts at the clip's end with a negative speed, so the clip
                    // runs backward to its start.
                    anim.animation[animName].time = anim.animation[animName].length;
                    anim.animation[animName].speed = -fSpeed;
                    anim.Play(animName);
                }
            }
            else
            {
                if (anim == null)
                {
                    Debug.LogError("Animation Component is Null");
                }
                else
                {
                    Debug.LogError("Animation Name is Null");
                }
            }
        }

        /// <summary>
        /// 播放队列动画
        /// </summary>
        /// <param name="anim"></param>
        /// <param name="animNames"></param>
        public void PlayAnimationQueue(Animation anim, float fSpeed, params string[] animNames)
        {
            if (anim != null)
            {
                // An empty name list plays nothing.
                int nameLength = animNames.Length;
                if (nameLength > 0)
                {
                    // The first clip starts at once; each later one waits until the clips before
                    // it have finished, giving a chain.
                    anim.PlayQueued(animNames[0], QueueMode.PlayNow);
                    for (int i = 1; i < nameLength; i++)
                    {
                        anim.PlayQueued(animNames[i], QueueMode.CompleteOthers);
                    }
                }
            }
        }

        private void _Reset()
        {
        }

    }
}
