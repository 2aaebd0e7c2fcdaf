/*
 * Serializes a request that sets the player's icon. Init takes a file path and an icon id, and
 * Write emits either the id alone or the id followed by the image bytes. Write must come after
 * Init, because it reads the fields that Init stores.
 */
using System;
using System.IO;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearFriend.Send
{
    public class ReqUpdateSummonerSend : AutoISender<ReqUpdateSummonerSend>, ISender
    {
        public struct SummonerSendData
        {
            public string strPath;
            public int iconId;
        }

        private string _iconPath;
        /// <summary>
        /// With the default of 10001, Write takes the custom-image branch if Init never set an id.
        /// </summary>
        private int _iconId = 10001;
        public ReqUpdateSummonerSend() { }

        public bool Write(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {

                // The custom path always writes icon id 0. The file bytes follow with a short
                // length, so files over 32767 bytes are not sent.
                if (this._iconId >= 10001) 
                {
                    _iconId = 0;
                    //自定义头像
                    send.WriteInt(_iconId);
                    // If no file exists at the path, the packet holds only the id, with no length
                    // and no bytes.
                    if (File.Exists(_iconPath))
                    {
                        byte[] fileBytes = File.ReadAllBytes(_iconPath);
                        if (fileBytes.Length > short.MaxValue)
                        {
                            return false;
                        }
                        send.WriteShort((short)fileBytes.Length);
                        send.WriteFixedData(fileBytes,fileBytes.Length);
                    }
                }
                else 
                {
                    //固定头像
                    send.WriteInt(_iconId);
                }
                
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas == null || datas.Length < 2)
            {
                return false;
            }

            // datas[0] must be a string or null, and datas[1] must be a boxed int. Any other type
            // throws here, outside a try.
            _iconPath = (string)datas[0];
            _iconId = (int)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
