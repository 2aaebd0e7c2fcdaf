using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace React {

	/// <summary>
	/// Runs the child task repeatedly until it returns <see cref="NodeResult.Success"/>.  The <see cref="NodeResult.Success"/>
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
	///    if (result == NodeResult.Success) {
	///     yield return NodeResult.Success; // The child finished (somehow) the result of that is what we finished with.
	///     yield break;
	///    }
	///    else if (result == NodeResult.Failure) {
	///      yield return NodeResult.Continue; // Child failed, so we want ot keep running.
	///      break;
	///    }
	/// 
	///    yield return NodeResult.Continue;
	///   }
	///   
	///   yield return NodeResult.Continue; // Child failed and halted, so keep running.
	///  }
	/// }
	/// ]]>
	/// </code>
	/// </remarks>
	[ReactNode]
	public class UntilSuccess : DecoratorNode {
		public UntilSuccess() {
		}

		/// <summary>
		/// Only a child Success ends this node. Each child Failure becomes Continue and the child
		/// restarts, so a child that always fails keeps this node running indefinitely.
		/// </summary>
		public override IEnumerator<NodeResult> NodeTask()
		{
            // With no child the node fails rather than retrying.
            if (Child == null)
            {
                yield return NodeResult.Failure;
                yield break;
            }

            // The child is repeatedly evaluated as per the original algorithm,
            // this time up the other logical path, once a node succeeds.

            while (true) {

                // A fresh enumerator is taken each pass, so every retry runs the child from its
                // beginning.
                IEnumerator<NodeResult> task = Child.GetNodeTask();

                while (task.MoveNext()) {

                    NodeResult result = task.Current;

                    if (result == NodeResult.Continue) {
                        yield return NodeResult.Continue;
                        continue;
                    }
                    else if (result == NodeResult.Failure) {
                        // A Failure costs two Continue steps, this one and the one after the loop,
                        // before the child runs again.
                        yield return NodeResult.Continue; // Child failed, so we want ot keep running.
                        break; // Break out of while loop, but let us be tail evaluated again.
                    }
                    else if (result == NodeResult.Success) {
                        yield return NodeResult.Success; // The child finished (somehow) the result of that is what we finished with.
                        yield break; // End the task until it is reset and restarted.
                    }
                }

                // This is also reached when the child's enumerator ends with no result; the child
                // is then started again.
                yield return NodeResult.Continue;
            }
		}


        public override string ToString()
        {
            return "UntilSuccess";
        }
	}

}
