using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace React {

	/// <summary>
	/// Runs the child task repeatedly until it returns <see cref="NodeResult.Failure"/>.  The <see cref="NodeResult.Failure"/>
	/// result is still returned by this node.
	/// </summary>
	/// <remarks>
	/// The prototype for this node is:
	/// <code lang="cs"><![CDATA[
	/// public /*override*/ IEnumerator<NodeResult> Task()
	/// {
	///  IEnumerator<NodeResult> task = Child.GetTask();
	/// 
	///  while(true) {
	/// 
	///   while (task.MoveNext()) {
	///    
	///    NodeResult result = task.Current;
	/// 
	///    if (result == NodeResult.Failure) {
	///     yield return NodeResult.Failure; // The child finished (somehow) the result of that is what we finished with.
	///     yield break;
	///    }
	///    else if (result == NodeResult.Success) {
	///      yield return NodeResult.Continue; // Child succeeded, so we want ot keep running.
	///      break;
	///    }
	/// 
	///    yield return NodeResult.Continue;
	///   }
	///   
	///   yield return NodeResult.Continue; // Child succeeded and halted, so keep running.
	///  }
	/// }
	/// ]]>
	/// </code>
	/// </remarks>
	[ReactNode]
	public class UntilFailure : DecoratorNode {
		public UntilFailure() {
		}

		/// <summary>
		/// Only a child Failure ends this node. Each child Success becomes Continue and the child
		/// restarts, so a child that always succeeds keeps this node running indefinitely.
		/// </summary>
		public override IEnumerator<NodeResult> NodeTask()
		{
            // With no child the node fails on its first step.
            if (Child == null)
            {
                yield return NodeResult.Failure;
                yield break;
            }



            while (true) {

                // A fresh enumerator is taken each pass, so the child starts over rather than
                // resuming a finished one.
                IEnumerator<NodeResult> task = Child.GetNodeTask();

                while (task.MoveNext()) {

                    NodeResult result = task.Current;

                    if (result == NodeResult.Continue) {
                        yield return NodeResult.Continue;
                        continue;
                    }
                    else if (result == NodeResult.Failure) {
                        yield return NodeResult.Failure; // The child finished (somehow) the result of that is what we finished with.
                        yield break; // End Task, we are done.
                    }
                    else if (result == NodeResult.Success) {
                        // After a child Success this yields Continue, then the Continue below, so
                        // two steps pass before the child restarts.
                        yield return NodeResult.Continue; // Child succeeded, so we want ot keep running.
                        break; // Break out of while loop, but let us be tail evaluated again.
                    }
                }

                // This is also reached when the child's enumerator ends without a result, in which
                // case the child is simply restarted.
                yield return NodeResult.Continue;
            }
		}

        public override string ToString()
        {
            return "UntilFailure";
        }
	}

}
