using UnityEngine;

namespace selneRo.Project.UIScript
{
    // Token: 0x02000CAD RID: 3245
    public class ChatItemPosition : MonoBehaviour
    {
        // Token: 0x17000FFD RID: 4093
        // (get) Token: 0x060184BB RID: 100539 RVA: 0x0085323C File Offset: 0x0085143C
        public static ChatItemPosition Instance
        {
            get
            {
                // Null until an instance has run Awake; the last one to wake wins.
                return ChatItemPosition.mInstance;
            }
        }

        // Token: 0x060184BF RID: 100543 RVA: 0x00853344 File Offset: 0x00851544
        private void Awake()
        {
            // Copied from the XData component so the item positions are set before others read
            // Instance.
            XDataChatItemPosition component = base.GetComponent<XDataChatItemPosition>();
            if (component != null)
            {
                base.enabled = component.enabled;
                this.friendItemTrans = component.friendItemTrans;
                this.systemItemTrans = component.systemItemTrans;
                this.selfItemTrans = component.selfItemTrans;
            }
            // Not cleared on destroy, so Instance can point at a destroyed object.
            ChatItemPosition.mInstance = this;
        }

        // Token: 0x060184C0 RID: 100544 RVA: 0x000056DD File Offset: 0x000038DD
        private void Start()
        {
        }

        // Token: 0x0401070F RID: 67343
        public Transform friendItemTrans;

        // Token: 0x04010710 RID: 67344
        public Transform systemItemTrans;

        // Token: 0x04010711 RID: 67345
        public Transform selfItemTrans;

        // Token: 0x04010712 RID: 67346
        private static ChatItemPosition mInstance;
    }
}
