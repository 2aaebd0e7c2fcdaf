/*
 * Reports the outcome of a strengthen request through a single UI event. A zero result raises it
 * with null, and a non-zero result raises it with the matching ErrorData, so listeners tell
 * success from failure by the argument.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class StrengthenPropRev : AutoIReceriver<StrengthenPropRev>, IReceriver
    {
        private int result;

        public StrengthenPropRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        public void Invoke()
        {

            if (result != 0)
            {
                ErrorData errdata;
                // A non-zero code that is missing from the error table raises no event, so
                // listeners get no answer in that case.
                if (xGameUtility.TSingleton<ErrorManager>.GetInstance().GetData(result, out errdata))
                {
                    UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyStrengthenResult, errdata);
                }
            }
            else
            {
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyStrengthenResult, null);
            }
        }


        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
