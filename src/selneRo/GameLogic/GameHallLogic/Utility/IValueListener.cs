using UnityEngine;
using UnityEngine.Events;

#if TOOL_BUILD
namespace selneRo.GameLogic.GameHallLogic.Utility
{
    public interface IEnableMonoBehaviour
    {
        void OnEnable();
        void OnDisable();
    }

    public interface IValueListener<T>
    {
        void AddListener(UnityAction<T, T> listener);
        void RemoveListener(UnityAction<T, T> listener);
    }
}
#endif
