/*
 * Builds the packet that sends an inscription page's slot settings. Init unpacks a page id, a slot
 * count and an int array from the caller's data. Write emits the id, the count as a short, and
 * then that many ints from the array. This sender implements ISender directly rather than going
 * through AutoISender.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend
{
    class UpdateEquipInscriptionSettingSend : ISender
    {
        private int iInscriptionPageID;
        private Int16 iSlotCount;
        private int[] InsList;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(iInscriptionPageID);
                send.WriteShort(iSlotCount);
                // The loop runs to iSlotCount, not InsList.Length, so the array must hold at least
                // that many entries. A shorter array throws inside the try, and Write returns
                // false.
                for (int i = 0; i < iSlotCount; i++)
                {
                    send.WriteInt(InsList[i]);
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // A null array or one with fewer than three elements returns false and leaves the
            // earlier values in place.
            if (datas == null || datas.Length < 3)
            {
                return false;
            }
            iInscriptionPageID = (int)datas[0];
            // Unboxing needs the exact type, so datas[1] must be a boxed Int16. A boxed int here
            // throws InvalidCastException, which Init does not catch.
            iSlotCount = (Int16)datas[1];
            InsList = (int[])datas[2];
            return true;
        }
    }
}
