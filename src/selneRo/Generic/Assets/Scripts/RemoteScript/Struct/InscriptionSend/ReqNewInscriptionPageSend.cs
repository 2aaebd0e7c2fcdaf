/*
 * Builds the new gem page request: the name in a fixed 32-wide field, a price type byte, and an
 * optional third byte. Init decides from the argument count whether the third byte is present, and
 * Write follows that choice.
 */
using System;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend
{
    class ReqNewInscriptionPageSend : ISender
    {
        string newPageName;

        byte priceType;
        byte byteLeague;
        /// <summary>
        /// Tells Write whether byteLeague is appended. Every successful Init sets it.
        /// </summary>
        bool hasLeague = false;

        public ReqNewInscriptionPageSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteFixedString(newPageName, 32);
                send.WriteByte(priceType);
                if (hasLeague)
                {
                    send.WriteByte(byteLeague);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool ShouldSend(params object[] datas)
        {
            return true;
        }

        public bool Init(params object[] datas)
        {
            if (datas == null || datas.Length < 2)
            {
                return false;
            }
            newPageName = (string)datas[0];
            // datas[1] must be a boxed byte; a boxed int throws on unboxing.
            priceType = (byte)datas[1];

            if (datas.Length > 2)
            {
                byteLeague = (byte)datas[2];
                hasLeague = true;
            }
            else
            {
                // Reset explicitly, so an instance that is initialised again with two arguments
                // does not append the byte from an earlier three-argument Init.
                hasLeague = false;
            }

            return true;
        }
    }
}
