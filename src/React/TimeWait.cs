using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

namespace React {

	/// <summary>
	/// Waits for an amount of time before running its child behavior.  It actually just delegates to the child
	/// <see cref="NodeResult"/>, once the timeout has finished.  It will return an initial <see cref="NodeResult.Continue"/>.
	/// </summary>
	/// <remarks>
	/// The prototype for this node is:
	/// <code lang="cs"><![CDATA[
	/// public /*override*/ IEnumerator<NodeResult> Task()
	/// {
	/// float T;
	///
	/// while (true) {
	///  T = Time.time - lastRunTime;
	/// 
	///  if (T > time) {
	///   lastRunTime = -1f; // Enable restarting.
	///   yield return NodeResult.Success;
	///   yield break;
	///  }
	/// 
	///  yield return NodeResult.Continue;
	/// }
	///
	/// ]]>
	/// </code>
	/// </remarks>
    [ReactNode]
	public class TimeWait : LeafNode {

        [ReactVar]
        public float seconds;

        /// <summary>
        /// -1 means no wait is in progress, because Time.time is never negative. NonSerialized
        /// keeps it out of saved data, so every load starts idle.
        /// </summary>
        [NonSerialized]
        private float lastRunTime = -1f; // This lets us suport restarting.

		public TimeWait() {

        }

        /// <summary>
        /// Clears the start time so the next run waits the full time again instead of resuming the
        /// old countdown.
        /// </summary>
        public override void Abort()
        {
            base.Abort();
            this.lastRunTime = -1f;
        }


        public override IEnumerator<NodeResult> NodeTask()
        {
            // The start is only taken when idle, so re-entering without Abort keeps the earlier
            // countdown. For example, with seconds = 3 started at 5.0 and re-entered at 6.0, it
            // still succeeds after 8.0.
            if (lastRunTime < 0f)
                lastRunTime = Time.time;

            float T;

            while (true) {

                T = Time.time - lastRunTime;

                // The comparison is strict, so even seconds = 0 yields at least one Continue in
                // the first frame.
                if (T > seconds) {
                    lastRunTime = -1f; // Enable restarting.
                    yield return NodeResult.Success;
                    yield break;
                }

                yield return NodeResult.Continue;
            }
        }


        public override string ToString()
        {
            return string.Format("TimeWait - {0} sec", seconds);
        }
    }

}
