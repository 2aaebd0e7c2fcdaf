/*
 * Requests a span of a king ranking. Init takes a type, start and end, and Write sends the type as
 * one byte followed by two ints.
 */
using xGameUtility;

using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.HonorSystem;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Send
{
    class RequestKingRankSend : ISender
    {
        byte type;
        int start;
        int end;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                // The one-byte type matches the one-byte type that leads the king ranking reply.
                send.WriteByte(type);
                send.WriteInt(start);
                send.WriteInt(end);
            }
            catch(Exception e)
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
            // Null or fewer than three arguments returns false and keeps the previous values.
            if (datas == null || datas.Length < 3)
            {
                return false;
            }

            // The first entry must be a boxed byte; a boxed int throws InvalidCastException here.
            type = (byte)datas[0];
            start = (int)datas[1];
            end = (int)datas[2];

            return true;
        }

        #endregion
    }
}
