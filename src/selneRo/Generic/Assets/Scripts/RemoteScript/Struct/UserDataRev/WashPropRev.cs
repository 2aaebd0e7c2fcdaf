/*
 * Parses the server's reply to a wash operation and passes the outcome to the UI. The first int
 * selects the operation. For 0 and 1 a result code follows, and on success a byte count of new
 * extra attributes, each an int attribute type and an int value. For 2 and 3 only the result code
 * follows. Invoke then acts on the parsed fields: for 0 and 1 it either reports an error or hands
 * the attribute list to WashBag and raises the wash-result event, and for 2 it raises the
 * exchange-result event.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using xGameData.Charactor;
using xGameUtility;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class WashPropRev : AutoIReceriver<WashPropRev>,IReceriver
    {
        /// <summary>
        /// Selects both the payload layout in Read and the branch in Invoke, so the two must stay
        /// in step.
        /// </summary>
        private int operationType;
        private int result;
        private int newAttrCount;
        private List<EquipExtraAttibute> extraAttrList;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                operationType = mRev.ReadInt();
                if (operationType == 0 || operationType == 1)
                {
                    result = mRev.ReadInt();

                    // A non-zero result carries no attribute data, so parsing stops here and
                    // Invoke takes its error branch.
                    if (result != 0)
                    {
                        return true;
                    }

                    // Read as a byte, so at most 255 attributes arrive per message; a count of
                    // zero leaves an empty list.
                    newAttrCount = mRev.ReadByte();

                    extraAttrList = new List<EquipExtraAttibute>();

                    for (int i = 0; i < newAttrCount; i++)
                    {
                        EquipExtraAttibute exEquipAttr = new EquipExtraAttibute();
                        exEquipAttr.attrType = (xGameData.Charactor.CharactorDataDefine.EACTORDATA)mRev.ReadInt();
                        exEquipAttr.attrValue = mRev.ReadInt();

                        extraAttrList.Add(exEquipAttr);
                    }
                }
                else if (operationType == 2)
                {
                    result = mRev.ReadInt();
                }
                else if (operationType == 3)
                {
                    result = mRev.ReadInt();
                }
            }
            catch (Exception)
            {
                // Any read failure, such as a message shorter than the layout, makes Read return
                // false without reporting the exception.
                return false;
            }
            return true; 
        }

        public void Invoke()
        {
            if (operationType == 0 || operationType == 1)
            {
                if (result != 0)
                {
                    ErrorData data = null;
                    // The error notice goes out only when ErrorManager has an entry for this code;
                    // an unknown code raises no event at all.
                    if (TSingleton<ErrorManager>.GetInstance().GetData(result, out data))
                    {
                        TSingleton<UILogicManager>.GetInstance().
                            RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyWashResult, data);
                    }
                    return;
                }


                // On success the list built in Read goes to the bag before the UI event fires with
                // null data, so handlers can read the updated bag.
                WashBag.Instance.UpdateNewAttributeList(extraAttrList);

                TSingleton<UILogicManager>.GetInstance().
                    RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyWashResult, null);
            }
            else if (operationType == 2)
            {
                if (result != 0)
                {
                    ErrorData data = null;
                    if (TSingleton<ErrorManager>.GetInstance().GetData(result, out data))
                    {
                        TSingleton<UILogicManager>.GetInstance().
                            RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyWashExchangeResult, data);
                    }
                    return;
                }

                TSingleton<UILogicManager>.GetInstance().
                    RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyWashExchangeResult, null);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
