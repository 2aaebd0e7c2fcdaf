/*
 * Handles a server combat-reset message. Read takes a single byte, the remote combat mode. Invoke
 * flags the remote combat manager as reset, applies that mode, and switches to the loading state
 * with GameHallScene as the level and battle as the target view. Invoke does nothing in observer
 * mode while a recording is playing back. GetCombatCharInfoByCharID searches team lists for a
 * character.
 */
using System;
using System.Collections.Generic;
using UnityObject = UnityEngine.Object;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Generic.Assets.Scripts.GameLogic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.GameLogic.ItemUnit;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.OB;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class CombatResetRev : AutoIReceriver<CombatResetRev>, IReceriver
    {
        #region IReceriver 成员
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The message carries only this one byte. If reading it throws, Read reports
                // failure.
                combatMode = mRev.ReadByte();
            }catch(Exception) 
            {
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // In observer mode with recording playback active, the reset is ignored and no state
            // changes.
            if (LevelInfoManager.GetInstance().m_bObserverMode && TSingleton<OBRecordSystem>.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
            {
                return;
            }

            CombatDataRemoteManager.GetInstance().BReStartConnect = false;
            CombatDataRemoteManager.GetInstance().BReset = true;
            // The stored byte is cast straight to RemoteCombatMode.
            CombatDataRemoteManager.GetInstance().SetRemoteMode((RemoteCombatMode)combatMode);
            LoadingLevelConfig.loadingLevel = "GameHallScene";
            LoadingLevelConfig.to_view = GameState.GameState_Battle;
            // The state change comes last, so the loading state sees the reset flags, the mode and
            // the loading config already set.
            GameStateMgr.GetInstance().ChangeState(GameState.GameState_LoadingLevel);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        /// <summary>
        /// Returns the first match across the teams in list order. It returns null when the list is
        /// null, charId is zero or negative, or no team contains the character. Null teams are
        /// skipped.
        /// </summary>
        public CombatCharInfo GetCombatCharInfoByCharID(List<CombatTeamInfo> teamList, int charId)
        {
            CombatCharInfo result = null;
            if (null != teamList && charId > 0)
            {
                for (int i = 0, j = teamList.Count; i < j; i++)
                {
                    CombatTeamInfo teamInfo = teamList[i];
                    if (null != teamInfo)
                    {
                        result = teamInfo.GetCombatChar(charId);
                        if (null != result)
                        {
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This is the only field that Read assigns.
        /// </summary>
        private byte combatMode;
        private byte playerMod;
        private int mCombatid;
        private int mapid;
        private int teamCount; //队伍数
        private int charCount; //角色数
        private int mainTeamId;
        private List<CombatTeamInfo> mTeamList;
        private List<CharHeroData> mHeroList;
        private int mHeroCount;
        private List<CharactorHelper.CharactorCreateInfo> mList;
        #endregion
    }
}
