/*
 * Sends a weapon list request with no payload: Init ignores its arguments, Write writes nothing,
 * and ShouldSend always allows sending.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic;
using LitJson;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class WeaponListSend : AutoISender<WeaponListSend>, ISender
    {
        public WeaponListSend()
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
