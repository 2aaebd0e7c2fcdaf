/*
 * Handles a pre-purchase success notice by raising a UI event with no data; the message body is
 * not parsed.
 */
using UnityEngine;
using System;
using selneRo;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using UILogicEventDefine = selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    class YYBPrePurchaseProductRev : AutoIReceriver<YYBPrePurchaseProductRev>, IReceriver
    {
        private Int32 mResult;
        private Int32 mReConnectCombat;

        //////////////////////////////////////////////////////////////////////////
        public bool Read(BaseStructRev mRev)
        {
            // Reads nothing from the message and always succeeds, so the two fields stay at 0.
            return true;
        }
        public void Invoke()
        {
            // The event carries null, so handlers get no result value from this message.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyYYBPrePurchaseProductSuc, null);
        }
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
