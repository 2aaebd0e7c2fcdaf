/*
 * Turns the server's hero-selection confirmation into a SelectHeroSuccess UI event with a null
 * argument. Read consumes nothing and always succeeds.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.RemoteScript.DataMgr;

namespace selneRo.RemoteScript.Struct.ReqCombatRev
{
    /// <summary>
    /// Confirms that the hero selection was accepted. The message has no payload.
    /// </summary>
    class PveConfigHeroSelectRev:AutoIReceriver<PveConfigHeroSelectRev>
    {//服务器确认选择英雄成功
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            // The event carries no data, so listeners learn only that the selection was confirmed,
            // not which hero was chosen.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent( EUILogicEvent.UILogicEvent_SelectHeroSuccess,null);

        }

        /// <summary>
        /// Returns true unconditionally, because this receiver has no state that could make the
        /// message be skipped.
        /// </summary>
        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
