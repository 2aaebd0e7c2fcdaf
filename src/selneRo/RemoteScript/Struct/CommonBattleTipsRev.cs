/*
 * Decodes a battle tip of text plus an optional color, and Invoke raises the
 * NotifyCommonBattleTips UI event with it. Two static helpers map a code byte to a color and
 * another code byte to a localized UI string.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;


namespace selneRo.RemoteScript.Struct {
    public class CommonBattleTipsRev : IReceriver {

        CommonBattleTipsParam tips;

        public bool Read(BaseStructRev mRev) {
            try {
                // A new parameter object is created on each Read, because the object itself is
                // handed to the UI event.
                tips = new CommonBattleTipsParam(); 
                tips.content = mRev.ReadBString();
                // The color byte is read only when CheckEnded(1) returns true, and otherwise the
                // color is red.
                if (mRev.CheckEnded(1))
                    tips.color = BattleTipsColor(mRev.ReadByte());
                else
                    tips.color = Color.red;
            }
            catch (Exception e) {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke() {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCommonBattleTips, tips);
        }

        public bool ShouldInvoke() {
            return true;
        }

        /// <summary>
        /// Only 1 gives green. Both 0 and any other value give red.
        /// </summary>
        public static Color BattleTipsColor(byte b) {
            switch (b) {
                case 0: return Color.red;
                case 1: return Color.green;
                default: return Color.red;
            }
        }


        /// <summary>
        /// Codes 13 to 27, 29 and 38 map in order to UI string ids 1347 to 1363, so for example 20
        /// becomes 1354. Any other code, including 28, returns an empty string without a lookup.
        /// </summary>
        public static string BattleTipsText(byte b) {
            int uiId = 0;
            switch (b) {
                case 13: uiId = 1347; break;
                case 14: uiId = 1348; break;
                case 15: uiId = 1349; break;
                case 16: uiId = 1350; break;
                case 17: uiId = 1351; break;
                case 18: uiId = 1352; break;
                case 19: uiId = 1353; break;
                case 20: uiId = 1354; break;
                case 21: uiId = 1355; break;
                case 22: uiId = 1356; break;
                case 23: uiId = 1357; break;
                case 24: uiId = 1358; break;
                case 25: uiId = 1359; break;
                case 26: uiId = 1360; break;
                case 27: uiId = 1361; break;
                case 29: uiId = 1362; break;
                case 38: uiId = 1363; break;
                default: uiId = 0; break;
            }
            if (uiId > 0)
                return UIStringHelper.GetUIStringInfo(uiId);
            return string.Empty;
        }
    }
}
