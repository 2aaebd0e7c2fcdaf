/*
 * Rebuilds the hero selection state from a server snapshot and passes it to
 * SelectHeroSystem.NotifyRefresh when that system is active. Read walks a short-counted list of
 * teams, each with its character selections and its banned hero ids. After the teams it reads a
 * progress byte, a short-counted list of int character ids, and the lastTime short. Invoke uses
 * the selections, the progress and lastTime.
 */
using System;
using xGameUtility;
using UnityEngine;
using System.Collections.Generic;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.RemoteScript.Struct
{
    class PvpResetSelectHeroRev : selneRo.Project.Assets.Scripts.RemoteScript.AutoIReceriver<PvpResetSelectHeroRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int curProgress;
        Dictionary<int, List<SelectInfo>> mCharSelDict;
        Dictionary<int, List<int>> mBanedHeroDict;
        List<int> mOpCharList;
        int lastTime;
        public PvpResetSelectHeroRev()
        {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                int tcount = mRev.ReadShort();
                mCharSelDict = new Dictionary<int, List<SelectInfo>>();
                mBanedHeroDict = new Dictionary<int, List<int>>();
                for (int i = 0; i < tcount; ++i)
                {
                    int tideam = mRev.ReadShort();
                    // A repeated team ID replaces that team's earlier selection and ban lists, so
                    // the later block wins.
                    mCharSelDict[tideam] = new List<SelectInfo>();

                    int tinfocount = mRev.ReadShort();
                    for (int j = 0; j < tinfocount; ++j)
                    {
                        SelectInfo info = default(SelectInfo);
                        info.charId = mRev.ReadInt();
                        info.heroId = mRev.ReadShort();
                        // Any nonzero byte counts as checked.
                        info.bCheck = mRev.ReadByte() == 0 ? false : true;
                        mCharSelDict[tideam].Add(info);

                        // Each selected character's loading progress is reset to 0 during reading,
                        // so the reset happens even if a later read fails and Read returns false.
                        TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().UpdatePlayerLoadingProgress(info.charId, 0);
                    }
                    mBanedHeroDict[tideam] = new List<int>();

                    tinfocount = mRev.ReadShort();
                    for (int j = 0; j < tinfocount; ++j)
                    {
                        int heroid = mRev.ReadShort();
                        mBanedHeroDict[tideam].Add(heroid);
                    }
                }

                // The progress byte is later cast directly to BanGlobalState, with no range check.
                curProgress = mRev.ReadByte();

                tcount = mRev.ReadShort();
                mOpCharList = new List<int>();
                for (int i = 0; i < tcount; ++i)
                {
                    int charId = mRev.ReadInt();
                    mOpCharList.Add(charId);
                }
                lastTime = mRev.ReadShort();
            }
            catch (Exception ex)
            {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // While SelectHeroSystem is inactive nothing happens, and the decoded data just stays
            // in the fields.
            if(TSingleton<SelectHeroSystem>.GetInstance().IsActive)
                TSingleton<SelectHeroSystem>.GetInstance().NotifyRefresh((BanGlobalState)curProgress,
                    mCharSelDict, lastTime);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
