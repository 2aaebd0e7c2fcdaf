/*
 * Shows queued broadcast messages in a sliding banner. While no display is running, Update polls
 * BroadcastSystem every frame. When a message is waiting it starts the _ShowMessage coroutine,
 * which plays the move-in clip and puts each queued message into lbMsg in turn. _MoveText scrolls
 * any message longer than one line a line at a time. When the queue is empty the coroutine waits
 * for move-in to finish, plays move-out, and clears isShowing so polling can start again.
 */
using UnityEngine;
using System.Collections;
using xGameUtility;
using selneRo.GameLogic.Others;


namespace selneRo.Project.UIScript
{
    public class BroadcastPanel : NGUIBasePanel
    {
        /// <summary>
        /// Local y the label is reset to before each message, so every message starts with its
        /// first line in view.
        /// </summary>
        const float LabelDefaultPos_y = 0f;

        /// <summary>
        /// Seconds each visible line is held before the next scroll, and also after the last line.
        /// </summary>
        const int TextStayTime = 5;

        public Animation mainAnimation;

        public UILabel lbMsg;

        string _moveInAnim = "MoveIn";

        string _moveOutAnim = "MoveOut";

        /// <summary>
        /// Shared guard between Update and _ShowMessage. A coroutine runs synchronously up to its
        /// first yield, so this is already true when StartCoroutine returns and Update never starts
        /// a second display in the next frame.
        /// </summary>
        bool isShowing = false;

        public string MoveInAnimation { get { return _moveInAnim; } }

        public string MoveOutAnimation { get { return _moveOutAnim; } }

        protected override void Awake()
        {
            // Values from an XDataBroadcastPanel on the same object replace the inspector
            // references before base.Awake runs. The component checks come afterwards so that they
            // test the final references.
            XDataBroadcastPanel data = GetComponent<XDataBroadcastPanel>();
            if (data != null)
            {
                this.enabled = data.enabled;
                mainAnimation = data.mainAnimation;
                lbMsg = data.lbMsg;
            }
            base.Awake();
            UIHelper.CheckComponent(mainAnimation);
            UIHelper.CheckComponent(lbMsg);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        void Update()
        {
            if (isShowing)
            {
                return;
            }

            if (TSingleton<BroadcastSystem>.GetInstance().HasMessage())
            {
                ShowMessage();
            }
        }

        void ShowMessage()
        {
            StartCoroutine(_ShowMessage());

        }

        private IEnumerator _ShowMessage()
        {
            if (isShowing)
            {
                yield break;
            }
            isShowing = true;
            MoveIn();

            // HasMessage is checked again after each message finishes. Messages queued during
            // display are therefore shown in the same pass, without the banner moving out and back
            // in.
            while (TSingleton<BroadcastSystem>.GetInstance().HasMessage())
            {
                lbMsg.text = TSingleton<BroadcastSystem>.GetInstance().GetMessage();
                yield return StartCoroutine(_MoveText());
            }

            // Waits for the move-in clip to end so that MoveOut does not cut it short.
            while (mainAnimation.IsPlaying(MoveInAnimation))
            {
                yield return 0;
            }
            yield return StartCoroutine(_MoveOut());

            isShowing = false;
        }

        IEnumerator _MoveText()
        {
            // reset
            lbMsg.cachedTransform.localPosition = new Vector3(lbMsg.cachedTransform.localPosition.x, LabelDefaultPos_y, lbMsg.cachedTransform.localPosition.z);
            int curShowLine = 1;

            yield return new WaitForSeconds(TextStayTime);
            int totalLineNum = UIHelper.Label_TotalLineNum(lbMsg);

            while (curShowLine < totalLineNum)
            {
                TweenPosition twnPos = TweenPosition.Begin(lbMsg.gameObject, 0.5f, lbMsg.cachedTransform.localPosition + Vector3.up * UIHelper.Label_HeightPerLine(lbMsg));
                // Polls every frame until the tween disables itself at the end of its 0.5s move;
                // the null check covers a tween that no longer exists.
                while (twnPos != null && twnPos.enabled)
                {
                    yield return 0;
                }
                curShowLine++;
                yield return new WaitForSeconds(TextStayTime);
            }
        }

        public void MoveIn()
        {
            mainAnimation.Play(_moveInAnim);
        }

        IEnumerator _MoveIn()
        {
            mainAnimation.Play(_moveInAnim);

            while (mainAnimation.isPlaying) { yield return 0; }
        }

        public void MoveOut()
        {
            mainAnimation.Play(_moveOutAnim);
        }

        IEnumerator _MoveOut()
        {
            mainAnimation.Play(_moveOutAnim);
            // isPlaying is true while any clip on this Animation plays, so this returns only once
            // nothing is playing.
            while (mainAnimation.isPlaying) { yield return 0; }
        }

        IEnumerator WaitMoveOut(Animation moveOutAnim, System.Action OnFinishMoveOut, float maxWaitTime)
        {
            float startTime = Time.time; //这一帧开始的时间
            float curWaitTime = 0;
            while (curWaitTime <= maxWaitTime)
            {
                print("t = " + moveOutAnim[moveOutAnim.clip.name].time);
                yield return 0;
                if (moveOutAnim[moveOutAnim.clip.name].time <= 0.005f)
                {
                    break;
                }
                curWaitTime = Time.time - startTime;
            }
            OnFinishMoveOut();
        }

        #region Behaviours

        void PlayHideAnim()
        {

        }

        void StartRollText()
        {

        }


        #endregion
    }
}
