/*
 * Runs the mode-selection screen: its buttons for the teaching and show levels and for returning
 * to the menu, with animated show and hide. Show refuses to open while the match-wait panel is
 * shown, and it cancels a pending animated hide. Hide either starts the exit-clip coroutine, which
 * calls base.Hide when the clip ends, or hides at once when a clip is already playing. The level
 * buttons set the combat map mode and the loading target, then switch to CombatPreparation. All
 * clicks pass a per-instance 0.3 second debounce.
 */
using UnityEngine;
using System.Collections;
using selneRo.Project.Helper;
using xGameEngine.Audio;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.RemoteScript;
using xGameUtility;
namespace selneRo.Project.UIScript
{
    public class ModePanel : NGUIBasePanel
    {
        private ModeType[] mModeTypes;
        private float mLastClickTime;
        private Animation mAnimation;
        string mEnterAnim = "Moderuchang";
        string mExitAnim = "Modetuichang";
        /// <summary>
        /// Static, so once any ModePanel has been shown it stays true for all instances.
        /// </summary>
        public static bool isLockWarn = false;
        int LongSoundId;

        protected override void Awake()
        {
            var xdata = GetComponent<XDataModePanel>();
            if (xdata != null)
            {
                enabled = xdata.enabled;
                int length = xdata.modeTypes.Length;
                // Every entry ends up non-null, because a ModeType is added to each object that
                // lacks one.
                mModeTypes = new ModeType[length];
                for (int i = 0; i < length; ++i)
                {
                    mModeTypes[i] = xdata.modeTypes[i].gameObject.GetComponent<ModeType>();
                    if (mModeTypes[i] == null)
                    {
                        mModeTypes[i] = xdata.modeTypes[i].gameObject.AddComponent<ModeType>();
                    }
                }
                LongSoundId = xdata.LongSoundId;
            }
            base.Awake();
            Init();
        }

        public override void Show()
        {
            // Opening is skipped entirely while the match-wait panel exists and is shown.
            if(PlayerUIManager.UIManager.Instance.GetPanelWithType<MatchWaitPanel>() != null && PlayerUIManager.UIManager.Instance.GetPanelWithType<MatchWaitPanel>().IsShow == true)
            {
                return;
            }

            // Cancels a hide started earlier, so its delayed base.Hide cannot close the panel just
            // opened. Stopping by name works because Hide starts the coroutine by name.
            StopCoroutine("PlayHideAnimation");
            base.Show();
            if (mAnimation != null)
            {
                if (mAnimation.isPlaying)
                {
                    mAnimation.Stop();
                }
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mEnterAnim, true, 1.5f);
            }

            if (isLockWarn == false)
            {
                isLockWarn = true;
            }

            GameCenter.CheckReport();
        }

        public override bool Hide()
        {
            // With no clip playing, hiding is deferred to the exit animation. This happens only on
            // an active object, since coroutines cannot start on an inactive one. While a clip is
            // playing, the panel hides at once and pending coroutines are cancelled. Both paths
            // report true.
            if(mAnimation.isPlaying==false)
            {
                if (this.gameObject.activeSelf)
                {
                    StartCoroutine("PlayHideAnimation");
                }
            }
            else
            {
                base.Hide();
                StopAllCoroutines();
            }

            return true;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        void Init()
        {
            InitComponent();
        }

        void InitComponent()
        {
            Transform rt = this.transform;
            // Uses the legacy animation shortcut. Hide and OnClickReturn read it without a null
            // check.
            mAnimation = rt.animation;
            // Back button
            Transform back = rt.Find("TopRight/Button_Return");
            if (back != null)
                UIEventListener.Get(back.gameObject).onClick = OnClickReturn;

            //PVE教学
            Transform btnOpr = rt.Find("Center/Button_OprShow");
            if (btnOpr != null)
                UIEventListener.Get(btnOpr.gameObject).onClick = OnClickTeach;

            Transform btnOpr2 = rt.Find("Center/Button_OprShow2");
            if (btnOpr2 != null)
                UIEventListener.Get(btnOpr2.gameObject).onClick = OnClickShow;

        }

        void InitListener()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Notify_Match_Result, OnNotifyRequestCombatResult);
        }

        void RemoveListener()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UI_Event_Notify_Match_Result, OnNotifyRequestCombatResult);
        }

        IEnumerator PlayHideAnimation()
        {
            if (mAnimation != null)
            {
                if (mAnimation.isPlaying)
                {
                    mAnimation.Stop();
                }
                // The exit clip's length is read first, so the wait lasts one full play of the
                // clip. With no Animation, the panel hides immediately.
                float length = mAnimation[mExitAnim].length;
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, mExitAnim, true, 1.5f);
                yield return new WaitForSeconds(length);
            }
            StopAllCoroutines();
            base.Hide();
        }


        IEnumerator PlayAudio(float ftime)
        {
            // Plays LongSoundId every ftime seconds with no end condition, until the coroutine is
            // stopped, for example by the StopAllCoroutines calls in the hide paths.
            while (true)
            {
                yield return new WaitForSeconds(ftime);
                TSingleton<AudioController>.GetInstance().PlayAudio(LongSoundId);
            }
        }


        public bool IsCanClickMode()
        {
            float curTime = Time.time;
            // Unlike MenuPanel's static timer, this debounce is per instance. Example: clicks at
            // 5.0 s and 5.2 s allow only the first.
            if (curTime - mLastClickTime > 0.3f)
            {
                mLastClickTime = curTime;
                return true;
            }
            return false;
        }

        void OnClickTeach(GameObject go)
        {
            if (!IsCanClickMode())
                return;

            // Map mode and the loading target are set before the state change moves on to
            // CombatPreparation.
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.PVE4;
            LoadingLevelConfig.to_view = GameState.teach;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.CombatPreparation);

            // Calls base.Hide directly, so the panel closes without the exit animation of the Hide
            // override.
            base.Hide();
        }

        void OnClickShow(GameObject go)
        {
            if (!IsCanClickMode())
                return;

            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.PVE4;
            LoadingLevelConfig.to_view = GameState.Show;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.CombatPreparation);

            base.Hide();
        }

        void OnClickReturn(GameObject go)
        {
            if (!IsCanClickMode())
                return;

            // Returning is ignored while any clip is playing, such as the enter animation.
            if (mAnimation.isPlaying)
                return;

            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Menu);
        }

        void OnNotifyRequestCombatResult(object param)
        {
            // The parameter must be a string, or the cast throws.
            string str = (string)param;

            //处理是否可以下一步操作
            int length = str.IndexOf(",");

            // The panel hides whenever the string contains a comma. For example, "1,2" gives index
            // 1 and hides the panel, while "12" gives -1 and changes nothing.
            if (length != -1)
            {
                Hide();
            }
        }
    }
}
