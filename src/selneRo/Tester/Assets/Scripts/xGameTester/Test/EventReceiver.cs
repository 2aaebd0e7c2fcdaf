/*
 * Logs each string passed to OnSendTestMessage; Start sets enabled to false, which that handler
 * never checks.
 */
using UnityEngine;

namespace selneRo.Tester.Assets.Scripts.xGameTester.Test
{
    public class EventReceiver : MonoBehaviour
    {
        void Start()
        {
            enabled = false;
        }

        void OnSendTestMessage(string msg)
        {
            Debug.Log (string.Format("收到消息 [{0}] ", msg));
        }
    }
}
