/*
 * Shows a plain loading screen that follows only the local player's progress on m_BattleInitRate.
 * Once progress reaches 100, it raises BattleLoadingEnd and destroys its NGUI root. It also
 * destroys the root when GameHallScene loads, and it unsubscribes in OnDestroy.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 普通正常的Loading界面
    /// </summary>
    public class NormalLoading : MonoBehaviour
    {
        void Start()
        {
            TSingleton<LevelInfoManager>.GetInstance().m_BattleInitRate.AddListener(OnSelfLoadingProgressChanged);
        }

        /// <summary>
        /// 玩家自己的进度值
        /// </summary>
        /// <param name="cur"></param>
        /// <param name="last"></param>
        void OnSelfLoadingProgressChanged(int cur, int last)
        {
            // Values below 100 are ignored, because this screen has no progress bar to update.
            if (cur >= 100)
            {
                //退场
                UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleLoadingEnd, null);
                //要销毁Loading界面
                FinishLoading();
            }
        }

        void OnDestroy()
        {
            TSingleton<LevelInfoManager>.GetInstance().m_BattleInitRate.RemoveListener(OnSelfLoadingProgressChanged);
        }

        /// <summary>
        /// 就算是跳场景
        /// 一样销毁
        /// </summary>
        void OnLevelWasLoaded()
        {
            if (Application.loadedLevelName == "GameHallScene")
            {
                FinishLoading();
            }
        }

        /// <summary>
        /// Destroys the topmost NGUI root above this object, which removes the whole loading UI and
        /// runs OnDestroy to unsubscribe.
        /// </summary>
        void FinishLoading()
        {
            GameObject p = NGUITools.GetRoot(this.gameObject);
            GameObject.Destroy(p);
        }
    }
}
