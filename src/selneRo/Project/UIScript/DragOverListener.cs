/*
 * Forwards NGUI drag-over and drag-out notifications to a configured target by sending it the
 * configured method names through SendMessage.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class DragOverListener: MonoBehaviour
    {
        public GameObject dragOverEventTarget;
        public string dragOverFunc;
        public string dragOutFunc;

        void Awake()
        {
            XDataDragOverListener data = GetComponent<XDataDragOverListener>();
            if (data != null)
            {
                enabled = data.enabled;

                dragOverEventTarget = data.dragOverEventTarget;
                dragOverFunc        = data.dragOverFunc;
                dragOutFunc = data.dragOutFunc;
            }
        }

        void OnDragOver()
        {
            // An empty method name turns the forwarding off for this event.
            if (string.IsNullOrEmpty(dragOverFunc))
            {
                return;
            }

            // Unity's bool conversion is also false for a destroyed target; DontRequireReceiver
            // means a target without the method raises no error.
            if (dragOverEventTarget)
            {
                dragOverEventTarget.SendMessage(dragOverFunc, SendMessageOptions.DontRequireReceiver);
            }
        }


        void OnDragOut()
        {
            if (string.IsNullOrEmpty(dragOutFunc))
            {
                return;
            }

            if (dragOverEventTarget)
            {
                dragOverEventTarget.SendMessage(dragOutFunc, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
