/*
 * Receives the outcome of a gem upgrade. Read takes an int result and, only when it is 0, two more
 * ints: the instance id and the new item id, which become a GemInstanceItemInfo. Invoke hands that
 * object to the upgrade manager's OnServerUpgradeResult on success, or shows the result as an
 * error code otherwise.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.Gem.Receive
{
    class NotifyUpgradeGemRev : IReceriver
    {
        int result = 0;
        GemInstanceItemInfo insItem = null;

        public NotifyUpgradeGemRev()
        { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // A non-zero result carries no further fields, so insItem stays null on failure.
                // In that case Invoke takes the error branch and never passes insItem on.
                if (0 == result)
                {
                    int iInsId = mRev.ReadInt();
                    int iNewItemId = mRev.ReadInt();
                    insItem = new GemInstanceItemInfo(iInsId, iNewItemId);
                }
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);

                return false;
            }

            return true;
        }

        public void Invoke()
        {
            if (0 == result)
            {
                TSingleton<GemSystem>.GetInstance().upgradeMgr.OnServerUpgradeResult(insItem);
            }
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
