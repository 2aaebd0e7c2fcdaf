/*
 * Receives a combat-check-start notice that carries no payload. Read consumes no bytes and returns
 * true, and Invoke takes no action, so handling this message changes no client state.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.RemoteScript.DataMgr;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatRev
{
    class CombatCheckStartRev:AutoIReceriver<CombatCheckStartRev>
    {
       #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {

            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;

            }

            return true;
        }

        public void Invoke()
        {
     
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
