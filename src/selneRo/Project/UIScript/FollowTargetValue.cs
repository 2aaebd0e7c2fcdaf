/*
 * Makes a label count toward TargetValue instead of jumping to it. Whenever the shown value
 * differs from the target and no run is active, Update starts the _Run coroutine. A run climbs in
 * steps of one twentieth of the gap, at least 1, one step per moveInterval, while a target below
 * the shown value is shown at once. Stop halts counting until Resume, and InitValue sets the shown
 * value directly.
 */
namespace selneRo.Project.UIScript
{
    using System.Collections;
    using UnityEngine;
    public class FollowTargetValue : UILabelBaseAction 
    {
        private int _targetValue;
        public int TargetValue
        {
            get { return _targetValue; }
            set
            {
                _targetValue = value;
            }
        }
        private int _curShowValue;
        public int CurShowValue
        {
            get
            {
                return _curShowValue;
            }
            // Every assignment writes the number into ContextLabel, which stays null unless the
            // component was obtained through UILabelBaseAction.GetAction.
            private set
            {
                _curShowValue = value;
                if (ContextLabel != null)
                {
                    ContextLabel.text = _curShowValue.ToString();
                }
            }
        }
        public float moveInterval = 0.03f;
        private int _changeStep = 1;

        public void InitValue(int val)
        {
            CurShowValue = val;
        }

        private bool _enable = true;

        public void Stop()
        {
            _enable = false;
            StopAllCoroutines();
            _running = false;
        }

        public void Resume()
        {
            _enable = true;
        }

        void Awake()
        {
            CurShowValue = 0;
        }

        void Update()
        {
            if (!_enable)
                return;
            if (CurShowValue != _targetValue)
            {
                Run();
            }
        }
        //当前状态是否在滚动
        private bool _running = false;

        void Run()
        {
            if (_running)
                return;
            _running = true;

            AdjustChangeStep();

            StopAllCoroutines();
            StartCoroutine("_Run");
        }

        void AdjustChangeStep()
        {
            int diff = Mathf.Abs(CurShowValue - _targetValue);
            // The step stays fixed for the whole run and comes from the gap at its start. Example:
            // going from 0 to 250 gives a step of 12, so the run takes 20 steps to 240 and then a
            // final jump to 250.
            _changeStep = Mathf.Max(diff / 20, 1);
        }

        IEnumerator _Run()
        {
            // If TargetValue changes during a run, the loop follows the new target with the old
            // step.
            while (CurShowValue != _targetValue)
            {
                if (CurShowValue < _targetValue)
                {
                    if (_targetValue - CurShowValue >= _changeStep)
                    {
                        CurShowValue += _changeStep;
                    }
                    else
                    {
                        CurShowValue = _targetValue;
                    }
                    yield return new WaitForSeconds(moveInterval);
                }
                else if (CurShowValue > _targetValue)
                {
                    // Going down does not yield, so the loop ends in the same frame.
                    CurShowValue = _targetValue;
                }
            }
            _running = false;
        }

        /// <summary>
        /// Clearing _running lets Update start a fresh run once the component is active again.
        /// </summary>
        void OnDisable()
        {
            _running = false;
        }
    }
}
