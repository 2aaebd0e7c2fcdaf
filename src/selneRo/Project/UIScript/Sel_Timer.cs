/*
 * Shows the hero-selection countdown as text and as a radial fill, and turns the fill green for
 * the final countdown. It listens to TimeMgr's current and total time only while enabled. Each
 * enable resets the fill colour to white.
 */
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.Project.UIScript
{
    public class Sel_Timer : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Lower bound for the total time, so the fill ratio never divides by zero or a negative
        /// number. For example, a total of 0 becomes 0.1.
        /// </summary>
        const float MaxDefault = 0.1f;

        public UILabel lbTime;
        public UISprite filledSprite;

        float mCurTime;
        /// <summary>
        /// Starts at 1 so the fill can be computed before the first total arrives. A current time
        /// of 15 would then give a fill of 15.
        /// </summary>
        float mMaxTime = 1;

        void Awake()
        {
            XDataSel_Timer view = this.GetComponent<XDataSel_Timer>();
            if(view != null)
            {
                this.enabled = view.enabled;
                this.lbTime = view.lbTime;
                this.filledSprite = view.filledSprite;
            }
        }

        #region init and remove event

        void OnEnable ()
        {
            // Each enable resets the colour to white, so green from an earlier final countdown
            // does not carry over.
            this.SetProgressBarColor(false);
            SelectHeroSystem.GetInstance().TimeMgr.CurTime.AddListener(OnTimeChanged);
            SelectHeroSystem.GetInstance().TimeMgr.CurTotalTime.AddListener(OnTotalTimeChanged);
            SelectHeroSystem.GetInstance().TimeMgr.OnFinalCountDown += this.OnRunFinalCountdown;
        }

        void OnDisable ()
        {
            // Removes every handler OnEnable added, so TimeMgr stops calling this component while
            // it is disabled.
            SelectHeroSystem.GetInstance().TimeMgr.OnFinalCountDown -= this.OnRunFinalCountdown;
            SelectHeroSystem.GetInstance().TimeMgr.CurTotalTime.RemoveListener(OnTotalTimeChanged);
            SelectHeroSystem.GetInstance().TimeMgr.CurTime.RemoveListener(OnTimeChanged);
        }

        #endregion

        void OnTimeChanged (float cur, float last)
        {
            this.mCurTime = cur;

            this.ShowTimeLabel();

            this.ShowTimeCircle();
        }

        void OnTotalTimeChanged (float cur, float last)
        {
            this.mMaxTime = Mathf.Max(cur, Sel_Timer.MaxDefault);

            this.ShowTimeCircle();
        }

        void ShowTimeLabel ()
        {
            if (this.lbTime)
            {
                // Seconds are converted to milliseconds for the formatter. For example, 12.5
                // becomes 12500.
                this.lbTime.text = selneRo.Project.Assets.Scripts.Utility.TimerFun.getStopwatchString(this.mCurTime * 1000);
            }
        }

        void ShowTimeCircle ()
        {
            if (this.filledSprite)
            {
                // Fill is the remaining time over the total. For example, 15 of 30 gives 0.5.
                this.filledSprite.fillAmount = (this.mCurTime) / this.mMaxTime;
            }
        }

        void OnRunFinalCountdown ()
        {
            this.SetProgressBarColor(true);
        }

        private void SetProgressBarColor(bool readyState)
        {
           if(null==filledSprite)
            {
                return;
            }
            if(readyState)
            {
                filledSprite.color = Color.green;
            }
            else
            {
                filledSprite.color = Color.white;
            }
        }
    }
}
