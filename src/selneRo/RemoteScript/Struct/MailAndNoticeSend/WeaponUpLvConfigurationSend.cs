/*
 * Builds an empty-bodied request: Write puts nothing into the buffer and returns true, and Init
 * and ShouldSend accept any input, so sending always goes ahead with the message type alone.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.RemoteScript.Struct.MailAndNoticeSend
{
    /// <summary>
    /// Request for the upgrade settings; the body is empty and the reply is read by
    /// WeaponUpLvConfigurationRev.
    /// </summary>
    class WeaponUpLvConfigurationSend : AutoISender<WeaponUpLvConfigurationSend>, ISender
    {
        public WeaponUpLvConfigurationSend()
        {

        }

        public Boolean Write(BaseStructSend send)
        {

            try
            {

            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }

        public bool Init(params object[] datas)
        {
            // No argument is read, so null, empty or extra arguments all let the request be built.
            return true;
        }
    }
}
