// Stand-in for Unity's MonoBehaviour (UnityEngine): the base of script components, with coroutines and delayed calls.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // lifecycle state kept by the engine loop
        internal bool m_Awoken;
        internal bool m_Live;
        internal bool m_Started;

        public static void print(object message) { Debug.Log(message); }

        // runs the routine up to its first yield now, then on the following frames
        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Lifecycle.FindMessage(GetType(), methodName, value != null);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)method.Invoke(this, value != null ? new object[] { value } : null);
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!m_GameObject.ActiveInScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.m_MethodName == methodName); }

        public void StopAllCoroutines() { Coroutine.Stop(this, c => true); }

        // calls the named method after time seconds
        public void Invoke(string methodName, float time) { Scene.AddInvoke(this, methodName, time); }

        public void CancelInvoke() { Scene.CancelInvoke(this, null); }
    }
}
