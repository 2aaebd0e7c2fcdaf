/*
 * Request for a king skin for one hero: Init takes the hero id from the first argument, and Write
 * sends it as an int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class GetKingSkinSend : ISender
    {
        private int heroId;
        

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(heroId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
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
            // Fewer than one argument fails Init; a first element that is not a boxed int throws
            // on the cast instead.
            if (null == datas || datas.Length < 1)
            {
                return false;
            }

            heroId = (int)datas[0];
            return true;
        }
    }
}
