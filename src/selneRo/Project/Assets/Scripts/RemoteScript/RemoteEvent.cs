/*
 * Declares a class whose constructor and static initializer are both empty.
 */
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class RemoteEvent
    {
        public RemoteEvent()
        {
        }

        public static void InitRemoteEvent()
        {
        }
    }
}
