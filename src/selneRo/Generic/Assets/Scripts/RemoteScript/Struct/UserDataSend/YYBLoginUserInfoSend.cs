/*
 * Sends login account data taken from seven Init arguments: open id, a type byte, open key, pay
 * token, a new-player flag, pf and pf key. Write emits them in that same order. The strings go
 * through WriteBString, and the type and the flag go out as single bytes. A write failure is
 * reported and returns false.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class YYBLoginUserInfoSend : AutoISender<YYBLoginUserInfoSend>, ISender
    {
        private string _yyb_openId;
        private byte _yyb_type;

        private string _yyb_openkey;
        private string _yyb_pay_token;

        private byte _isNewPlayer;

        private string _yyb_pf;
        private string _yyb_pfKey;

        public YYBLoginUserInfoSend()
        {

        }


        public Boolean Write(BaseStructSend send)
        {

            try
            {
                send.WriteBString(_yyb_openId);
                send.WriteByte(_yyb_type);
                send.WriteBString(_yyb_openkey);
                send.WriteBString(_yyb_pay_token);

                send.WriteByte(_isNewPlayer);

                send.WriteBString(_yyb_pf);
                send.WriteBString(_yyb_pfKey);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }


        public bool Init(params object[] datas)
        {
            // Fewer than seven arguments returns false and leaves the earlier field values in
            // place.
            if (datas.Length < 7)
            {
                return false;
            }
            _yyb_openId = datas[0] as string;
            // Argument 1 must already be a boxed byte; a boxed int throws on unboxing.
            _yyb_type = (byte)datas[1];
            _yyb_openkey = datas[2] as string;
            _yyb_pay_token = datas[3] as string;

            // The flag arrives as a boxed int and is narrowed to a byte; in the default unchecked
            // context, values above 255 wrap, so 256 becomes 0.
            int nIsNewPlayer = (int)datas[4];
            _isNewPlayer = (byte)nIsNewPlayer;


            _yyb_pf = datas[5] as string;
            _yyb_pfKey = datas[6] as string;
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }
    }
}
