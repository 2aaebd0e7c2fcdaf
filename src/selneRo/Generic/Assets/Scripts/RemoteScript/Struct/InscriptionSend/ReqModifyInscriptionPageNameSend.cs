/*
 * Builds the page rename request: the page ID as an int, then the new name in a fixed 32-wide
 * string field.
 */
using System;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend
{
    class ReqModifyInscriptionPageNameSend : ISender
    {
        int pageID;
        string newName;

        public ReqModifyInscriptionPageNameSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(pageID);
                send.WriteFixedString(newName, 32);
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
            // Init needs two arguments, an int page ID and a string name. Fewer arguments return
            // false, and other types throw on the cast.
            pageID = (int)datas[0];
            newName = (string)datas[1];

            return true;
        }
    }
}
