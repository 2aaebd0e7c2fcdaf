/*
 * Turns a pause or resume message into a level event. Read takes two bytes, the pausing team id
 * and then the pause flag. ShouldInvoke rejects the message when that team is the local player's
 * team. For every other team, Invoke stores the pause state on CombatDataRemoteManager and then
 * raises ELE_GAME_PAUSE with a GamePauseArgs that carries the flag and the team id.
 */
using System;

using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;

using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpGamePauseRev : AutoIReceriver<PvpGamePauseRev>, IReceriver
    {
        byte m_PauseTeamID;
        byte m_Pause;

        public PvpGamePauseRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                m_PauseTeamID = bev.ReadByte();
                m_Pause = bev.ReadByte();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            GamePauseArgs eData = TEventArgs<GamePauseArgs>.AutoCreate();
            // Only the byte value 1 means paused; 0 or any other value, for example 2, reads as
            // not paused.
            eData.Pause = (m_Pause == 1) ? true : false;
            eData.PauseTeamID = m_PauseTeamID;

            // ArmyIsPause is set before the event is raised, so listeners of ELE_GAME_PAUSE run
            // after the stored state has already changed.
            TSingleton<CombatDataRemoteManager>.GetInstance().ArmyIsPause = (m_Pause == 1) ? true : false;

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_GAME_PAUSE, null, eData);
        }

        public bool ShouldInvoke()
        {
            // A message naming the local player's team returns false, so only pauses from other
            // teams pass.
            if (m_PauseTeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                return false;

            return true;
        }
    }
}
