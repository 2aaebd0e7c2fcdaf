/*
 * Exposes three anchor transforms, for friend, system and self chat items, through a static
 * Instance. Awake sets Instance after copying the fields from a sibling XDataChatItemPosition.
 * Instance is null until some Awake runs and otherwise refers to the most recent one.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class ChatItemPosition : MonoBehaviour
    {
        public static ChatItemPosition Instance
        {
            get
            {
                return ChatItemPosition.mInstance;
            }
        }

        private void Awake()
        {
            XDataChatItemPosition component = base.GetComponent<XDataChatItemPosition>();
            if (component != null)
            {
                base.enabled = component.enabled;
                this.friendItemTrans = component.friendItemTrans;
                this.systemItemTrans = component.systemItemTrans;
                this.selfItemTrans = component.selfItemTrans;
            }
            ChatItemPosition.mInstance = this;
        }

        private void Start()
        {
        }

        public Transform friendItemTrans;

        public Transform systemItemTrans;

        public Transform selfItemTrans;

        private static ChatItemPosition mInstance;
    }
}
