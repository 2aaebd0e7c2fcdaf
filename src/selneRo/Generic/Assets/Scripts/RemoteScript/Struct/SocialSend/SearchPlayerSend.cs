/*
 * Sends a player search term as a string. Init converts its first argument with ToString, so both
 * numeric ids and text are accepted.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend
{
    class SearchPlayerSend : AutoISender<SearchPlayerSend>, ISender
    {
        private string friendCharId;

        public SearchPlayerSend() { }

        public bool Write(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                // The term goes out through WriteBString, whose layout is defined by
                // BaseStructSend. It is null until Init has run.
                send.WriteBString(friendCharId);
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
            if (datas == null || datas.Length < 1)
            {
                return false;
            }

            // A null first element throws here instead of making Init return false.
            friendCharId = datas[0].ToString();
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
