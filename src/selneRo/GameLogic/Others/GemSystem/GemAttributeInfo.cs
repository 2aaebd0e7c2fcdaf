/*
 * Describes the single stat a gem item grants: the attribute it modifies, the amount, whether that
 * amount is a percentage, and a display name. All of it is read once in the constructor. The
 * values come from the attribute modifier table, keyed by item ID, and from the attribute show
 * table.
 */
using xGameEngine.DataComponet;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using xGameUtility;
using UnityEngine;

namespace selneRo.GameLogic.Others.GemSystem
{
    public class GemAttributeInfo
    {
        public GemAttributeInfo(int gemItemId)
        {
            ItemID = gemItemId;
            Init();
        }

        /// <summary>
        /// Fixed and Percentage share their values with Value and Percent, so either spelling
        /// compares equal.
        /// </summary>
        public enum AddType
        {
            Value,
            Percent,
            /// <summary>
            /// The spellings the gem recommendation uses.
            /// </summary>
            Fixed = Value,
            Percentage = Percent,
        }

        public int ItemID
        {
            get;
            private set;
        }

        public int attributeID
        {
            get;
            private set;
        }

        public AddType addType
        {
            get;
            private set;
        }

        public float value
        {
            get;
            private set;
        }

        public string attributeName
        {
            get;
            private set;
        }

        private void Init()
        {
            AttributeModifierData data = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(ItemID);
            // With no modifier row every property keeps its default (0, Value, null). With no show
            // row, addType stays Value and attributeName stays null.
            if(data != null)
            {
                attributeID = data.ModifyTypeValue;
                value = data.EffectTypeValue;
                AttributeShowData showData = TSingleton<AttributeShowManager>.GetInstance().GetData(data.ModifyTypeValue, data.ModifyType);
                if(showData != null)
                {
                    if (showData.IsPrecent)
                        addType = AddType.Percent;
                    else
                        addType = AddType.Value;
                    attributeName = showData.ChineseName;
                }

                // Attribute 2501 has its amount scaled by 0.01, so a stored 350 becomes 3.5.
                if (data.ModifyTypeValue == 2501)
                    value = value * 0.01f;
            }
        }
    }
}
