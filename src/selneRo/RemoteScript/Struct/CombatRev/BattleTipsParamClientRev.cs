/*
 * Decodes a battle tip whose text has two item names filled in. The wire layout is a text index
 * byte, two prop IDs as ints and a colour index byte. Read looks up each ID through
 * BattlePropManager and substitutes the names it finds into the text with
 * UIStringHelper.DealParamString. Invoke then raises the common battle tips event.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.CombatRev
{
    //服务器通知显示重要tips，带道具参数
    class BattleTipsParamClientRev : IReceriver
    {
        /// <summary>
        /// Only mParam[0] and mParam[1] are read from the wire, so this constant and those two
        /// reads must be changed together.
        /// </summary>
        private const int PARAM_COUNT = 2;

        private CommonBattleTipsParam tips;
        private BattleProp mItem;
        private int[] mParam = new int[PARAM_COUNT];
        private string[] mParamStr = new string[PARAM_COUNT];

        public BattleTipsParamClientRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                tips = new CommonBattleTipsParam();
                string content = CommonBattleTipsRev.BattleTipsText(mRev.ReadByte());

                mParam[0] = mRev.ReadInt();
                mParam[1] = mRev.ReadInt();

                for (int i = 0; i < PARAM_COUNT; i++)
                {
                    mItem = TSingleton<BattlePropManager>.GetInstance().GetData(mParam[i]);

                    if (mItem != null)
                    {
                        mParamStr[i] = mItem.Name;
                    }
                }
                tips.content = UIStringHelper.DealParamString(content, 0, mParamStr);
                // The colour byte comes after both IDs on the wire, so it can only be read once
                // the names have been resolved.
                tips.color = CommonBattleTipsRev.BattleTipsColor(mRev.ReadByte());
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
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCommonBattleTips, tips);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
