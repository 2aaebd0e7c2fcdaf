/*
 * Builds a login request from a type code, user name, password and version passed to Init. It adds
 * a simple-mode flag and a language id, both read from the ServerInfoManager and LanguageManager
 * singletons when Init runs. Write chooses a leading int and which credential strings to send from
 * the type. It then always appends the version, a flag byte and the language byte.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class UserLoginSend : AutoISender<UserLoginSend>, ISender
    {
        string userName;
        string userPassword;
        int type;
        string version;
        byte isSimple;
        byte lang;

        public UserLoginSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                // For type up to 1000, an empty password sends 1 and the name alone; otherwise it
                // sends 2, the name and the password. Above 1000, it sends 2 when RemoteManager
                // reports BReConnected, else the type itself, followed by both strings. For
                // example, type 1001 on a first connection writes 1001, name, password.
                if (type <= 1000)
                {
                    if (userPassword == string.Empty)
                    {
                        send.WriteInt(1);
                        send.WriteBString(userName);
                    }
                    else
                    {
                        send.WriteInt(2);
                        send.WriteBString(userName);
                        send.WriteBString(userPassword);
                    }
                }
                else
                {
                    if (xGameUtility.TSingleton<RemoteManager>.GetInstance().BReConnected)
                    {
                        send.WriteInt(2);
                    }
                    else
                    {
                        send.WriteInt(type);
                    }
                    

                    send.WriteBString(userName);
                    send.WriteBString(userPassword);

                }

                send.WriteBString(version);

                // Bit 0 carries the simple flag, so the byte sent is 1 or 0.
                byte temp = 0;
                if (isSimple == 1)
                {
                    temp |= 1 << 0;
                }

                send.WriteByte(temp);
                send.WriteByte(lang);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 4)
                return false;

            type = (int)datas[0];
            userName = datas[1] as string;
            // The as-cast gives null for a non-string password. Null does not equal string.Empty,
            // so such a password takes the two-string branch in Write.
            userPassword = datas[2] as string;
            version = datas[3] as string;

            if (xGameUtility.TSingleton<ServerInfoManager>.GetInstance().Simple)
            {
                isSimple = 1;
            }
            else
            {
                isSimple = 0;
            }

            lang = (byte)xGameUtility.TSingleton<LanguageManager>.GetInstance().GetCurLanguageId();

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
