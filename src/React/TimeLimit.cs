using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace React {

	/// <summary>
	/// Allows a child task to run for a certain amount of time, then the child task will be aborted and the
	/// time limit task will return with a <see cref="NodeResult.Failure"/>.  The child must return
	/// <see cref="NodeResult.Continue"/> to run after the initial time.
	/// </summary>
	/// <remarks>
	/// The prototype for this node is:
	/// <code lang="cs"><![CDATA[
	/// public /*override*/ IEnumerator<NodeResult> Task()
	/// {
	///  float start = Time.time;
	///  IEnumerator<NodeResult> childTask = Child.GetTask();
	///  
	///  while(childTask.MoveNext()) {
	///   
	///   NodeResult result = childTask.Current;
	///
	///   // We timed out, abort the child task.
	/// 
	///   if (Time.time-start > seconds) {
	///    Child.Abort();
	///    yield return NodeResult.Failure;
	///    yield break; // Abort yields, everything is cool.
	///   }
	/// 
	///   if (result == NodeResult.Continue) {
	///    yield return NodeResult.Continue;
	///   } 
	///   else {
	///    yield return result; // The child finished (somehow) the result of that is what we finished with.
	///    yield break;
	///   }
	///  }
	/// }
	/// ]]>
	/// </code>
	/// </remarks>
	/// <seealso cref="UntilFailure"/>
	/// <seealso cref="UntilSuccess"/>
	[ReactNode]
	public class TimeLimit : DecoratorNode {

		[ReactVar]
		public float seconds;

		public TimeLimit() {
        }

		/// <summary>
		/// The timeout is only checked after the child has taken a step. The child always runs at
		/// least once, and a step that finishes after the limit is reported as Failure even when
		/// the child itself succeeded.
		/// </summary>
		public override IEnumerator<NodeResult> NodeTask()
		{
            // With no child the node fails on its first step.
            if (Child == null)
            {
                yield return NodeResult.Failure;
                yield break;
            }

			
            // Time.time is the game time at the start of the frame, so all steps in one frame see
            // the same value. For example, with seconds = 2 and a start at 10.0, the first step at
            // 12.1 or later times out.
            float start = Time.time;

            IEnumerator<NodeResult> childTask = Child.GetNodeTask();

            while (childTask.MoveNext()) {


                // The comparison below is strict, so a step that lands exactly on the limit still
                // passes the child's result through.
                NodeResult result = childTask.Current;

                // We timed out, abort the child task.

                if (Time.time - start > seconds) {

                    // The child is aborted before Failure is returned so it can drop its running
                    // state; TimeWait, for instance, resets its start time in Abort.
                    Child.Abort();
                    yield return NodeResult.Failure;
                    yield break; // Abort yields, everything is cool.
                }

                if (result == NodeResult.Continue) {
                    yield return NodeResult.Continue;
                } else if (result == NodeResult.Failure) {
                    yield return NodeResult.Failure; // The child finished (somehow) the result of that is what we finished with.
                    yield break;
                } else if (result == NodeResult.Success) {
                    yield return NodeResult.Success; // The child finished (somehow) the result of that is what we finished with.
                    yield break;
                }
            }
		}


        public override string ToString()
        {
            return string.Format("TimeLimit - {0} sec", seconds);
        }
    }

}
