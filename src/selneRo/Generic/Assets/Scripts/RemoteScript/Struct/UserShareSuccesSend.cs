/*
 * Sends a share-success notice with no payload: Init ignores its arguments, Write writes nothing,
 * and ShouldSend always allows sending.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class UserShareSuccesSend : AutoISender<UserShareSuccesSend>, ISender
    {
        public UserShareSuccesSend()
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
