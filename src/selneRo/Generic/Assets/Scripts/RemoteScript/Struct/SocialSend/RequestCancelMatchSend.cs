/*
 * Builds the cancel-matchmaking request, which carries no fields. Write emits no bytes, and Init
 * and ShouldSend ignore their data and always return true, so sending needs no arguments.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend
{
    class RequestCancelMatchSend:AutoISender<RequestCancelMatchSend>
    {
        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
          
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
