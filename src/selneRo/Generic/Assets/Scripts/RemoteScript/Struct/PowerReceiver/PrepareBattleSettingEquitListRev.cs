/*
 * Handles the server's reply after a hero's gear is saved, turning the server map byte into a
 * client type and passing the saved entry to the battle preparation manager. On a failure code
 * only the result is read and Invoke shows the error text. Read must run before Invoke on the same
 * instance.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.DataManager.Error;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerReceiver
{
    /// <summary>
    /// Reply to saving a hero's gear; the type, hero id and six item ids follow only on success.
    /// </summary>
    class PrepareBattleSettingEquitListRev : IReceriver
    {
        private int result;
        /// <summary>
        /// Null unless the result was zero; Invoke only uses it in that case.
        /// </summary>
        private PrepareBattleRecommendEquipment equip;
        private selneRo.Project.UIScript.PrepareBattleRecomendType type;
        public PrepareBattleSettingEquitListRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if(result == 0)
                {
                    equip = new PrepareBattleRecommendEquipment();
                    // The map byte is converted at once, so it must be read before the hero id to
                    // match the stream.
                    type = TSingleton<PrepareBattleManager>.GetInstance().GetTypeBySerMapId(mRev.ReadByte());
                    equip.HeroId = mRev.ReadInt();
                    // Exactly six item ids follow the hero id, filling BagItems in slot order.
                    equip.BagItems[0] = mRev.ReadInt();
                    equip.BagItems[1] = mRev.ReadInt();
                    equip.BagItems[2] = mRev.ReadInt();
                    equip.BagItems[3] = mRev.ReadInt();
                    equip.BagItems[4] = mRev.ReadInt();
                    equip.BagItems[5] = mRev.ReadInt();
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // An error code with no matching error data is ignored without telling the user.
            if (result != 0)
            {
                ErrorData errorData;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData);

                if (errorData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerInfoMsg, errorData.ErrorDesc);
                }
            }
            else
            {
                // The result passed here is always zero, since only that branch reaches this call.
                TSingleton<PrepareBattleManager>.GetInstance().UpdataPrepareBattleData(result, type, equip);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
