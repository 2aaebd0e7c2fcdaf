/*
 * Event arguments carrying a message string in Msg; Clear leaves Msg as it was.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class NotifyMsgArgs : TEventArgs<NotifyMsgArgs>, IClear
    {
        public string Msg;

        public NotifyMsgArgs() { }

        public void Clear()
        {

        }
    }
}
