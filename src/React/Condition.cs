using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace React
{
    /// <summary>
    /// Asks a test method of a behaviour on the reactor's object, named by functionName (such as
    /// ReactLevelBehaviour.AllPlayerFinishLoading): a public method without arguments that returns
    /// a bool. It succeeds when the answer is true and fails otherwise.
    /// </summary>
    [ReactNode]
    public class Condition : LeafNode
    {
        public string functionName;

        public override IEnumerator<NodeResult> NodeTask()
        {
            object answer = Invoke(gameObject, functionName);
            yield return answer is bool && (bool)answer ? NodeResult.Success : NodeResult.Failure;
        }

        /// <summary>
        /// Calls the named method of the first behaviour of the object that has it; null when none.
        /// </summary>
        internal static object Invoke(GameObject go, string functionName)
        {
            if (go == null || string.IsNullOrEmpty(functionName))
            {
                return null;
            }
            MonoBehaviour[] behaviours = go.GetComponents<MonoBehaviour>();
            for (int i = 0; i < behaviours.Length; i++)
            {
                MethodInfo method = behaviours[i].GetType().GetMethod(functionName, BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
                if (method != null)
                {
                    return method.Invoke(behaviours[i], null);
                }
            }
            return null;
        }
    }
}
