/*
 * Carries no payload: Read consumes nothing and succeeds, and Invoke only tells PlayerHonorSystem
 * that honor rankings changed.
 */
using xGameUtility;

using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    class NotifyHonorRankUpdate : AutoIReceriver<NotifyHonorRankUpdate>
    {
        #region IReceriver 成员

        /// <summary>
        /// There is nothing to parse, so the read always reports success.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            TSingleton<PlayerHonorSystem>.GetInstance().OnServerNotifyHonorRankUpdate();
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
