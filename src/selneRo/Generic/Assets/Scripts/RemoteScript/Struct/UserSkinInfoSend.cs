/*
 * Sends a skin info request with no payload; Init, Write and ShouldSend each just return true.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class UserSkinInfoSend : AutoISender<UserSkinInfoSend>, ISender
    {
        public UserSkinInfoSend()
        {

        }

        public Boolean Write(BaseStructSend send)
        {
            return true;
        }

        public bool Init(params object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }
    }
}
