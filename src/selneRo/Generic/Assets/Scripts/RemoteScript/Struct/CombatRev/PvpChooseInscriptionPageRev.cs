/*
 * Shows an error message when the server rejects an inscription page choice. Unlike the other
 * receivers here, this class implements IReceriver directly without the AutoIReceriver base.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.GameLogic.UILogic;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpChooseInscriptionPageRev : IReceriver
    {
        private int result;

        public PvpChooseInscriptionPageRev()
        {
            
        }

        public bool Read(BaseStructRev mRev)
        {
            try 
	        {
                result = mRev.ReadInt();
	        }
	        catch (Exception ex)
	        {
		        ConnectProtocoolHelper.ReadError(this,ex);
                return false;
	        }
	        return true;
        }

        public void Invoke()
        {
            // Observer mode suppresses all feedback, even for failed results.
            if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
            {
                return;
            }

            // Any code other than ERR_SUCCEED is looked up in ErrorManager, and codes with no
            // error data produce no message.
            if (result != (int)ErrorCode.ERR_SUCCEED)
            {
                ErrorData data;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out data);
                if (data != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
