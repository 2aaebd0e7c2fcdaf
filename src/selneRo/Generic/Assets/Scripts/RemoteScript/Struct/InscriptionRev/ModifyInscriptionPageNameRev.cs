/*
 * Handles the reply to renaming a gem page. On result 0, the page ID that follows is passed to
 * both the GemSystem page manager and InscriptionSystem, the gem manager first. Any other result
 * only shows the matching error text, if ErrorManager has one.
 */
using System;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    class ModifyInscriptionPageNameRev : IReceriver
    {
        int result;

        int pageID;

        public ModifyInscriptionPageNameRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // The page ID is on the wire only after a 0 result. Otherwise the field keeps its
                // earlier value and is not used.
                if (result == 0)
                {
                    pageID = mRev.ReadInt();
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            if (result == 0)
            {
                TSingleton<GemSystem>.GetInstance().pageMgr.OnServerNotifyModifyGemPageNameResult(pageID);
                TSingleton<selneRo.GameLogic.Others.InscriptionSystem.InscriptionSystem>.GetInstance().OnServerNotifyModifyInscriptionPageName(pageID);
            }
            else
            {
                ErrorData errData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errData);
                if (errData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
