/*
 * Static helpers that turn hero-selection actions into network messages, play a hero's pick voice,
 * and parse UI item keys shaped as team_position. Select and confirm requests read the combat
 * model at call time. They use the PVE request channel when the model is PVE and the PVP combat
 * channel otherwise, and their payloads carry the local character id from UserData. Ban requests
 * and give-up use the combat channel regardless of model. The key parsers fall back to the
 * friendly team and seat 0 on empty input.
 */
using System.Collections;
using UnityEngine;
using xGameEngine.Audio;
using selneRo.DataManager.HeroSkins;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    public class SelectHeroHelper
    {
        /// <summary>
        /// The previous voice is stopped only when a skin exists, so calling this for a hero
        /// without skins leaves any playing voice running.
        /// </summary>
        public static void PlaySelectHeroAudio(int heroRoleID)
        {
            // Only the first skin from the enumerator supplies the voice; a hero with no skin
            // plays nothing.
            IEnumerator enSkin = TSingleton<HeroSkinsDataManager>.GetInstance().GetSkinsDataByHeroID(heroRoleID);
            if (enSkin.MoveNext())
            {
                TSingleton<AudioController>.GetInstance().StopAudioSound();//先停止播放之前的选英雄语音
                TSingleton<AudioController>.GetInstance().PlayAudio((enSkin.Current as HeroSkinsData).SelectVoice);
            }
        }

        /// <summary>
        /// Any model other than PVE, not just PVP, takes the combat-channel branch.
        /// </summary>
        internal static void RequestSelectHero(int heroRoleID)
        {
            // PVE sends through the request channel and PVP through the combat channel, so the
            // same numeric message code means different messages on each.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel ==
                CombatModel.PVE)
            {
                // 单机模式下,调用单机的proto
                TSingleton<NetManager>.GetInstance().SendToServerReqCombatProtcol((short)EReqCombatSubProtcol.REQCOMBAT_SUB_HEROSELECT
                    , new object[] { heroRoleID, 1 , TSingleton<UserData>.GetInstance().charId });
            }
            else
            {
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)EPvpSubProtcol.PVP_SUB_HERO_SELECT
                    , new object[] { heroRoleID, 1 , TSingleton<UserData>.GetInstance().charId }, 0, 0);
            }
        }

        /// <summary>
        /// Sends only the local character id. The hero being confirmed is not part of either
        /// payload.
        /// </summary>
        internal static void RequestConfirmHero()
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel ==
                CombatModel.PVE)
            {
                TSingleton<NetManager>.GetInstance().SendToServerReqCombatProtcol((short)EReqCombatSubProtcol.REQCOMBAT_SUB_CONFIG_HEROSELECT
                    , new object[] { TSingleton<UserData>.GetInstance().charId });
            }
            else
            {
                // The second value 0 is what separates this from RequestGiveUpHero, which sends
                // the same code with -1.
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)EPvpSubProtcol.PVP_SUB_CONFIG_HEROSELECT,
                    new object[] { TSingleton<UserData>.GetInstance().charId, 0 }, 0, 0);
            }
        }

        // 玩家退出选英雄的情况下发送消息
        internal static void RequestGiveUpHero()
        {
            // 退出不管什么时候都发送至在线玩家
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)EPvpSubProtcol.PVP_SUB_CONFIG_HEROSELECT
                                 , new object[] { TSingleton<UserData>.GetInstance().charId, -1 }, 0, 0);
        }

        /// <summary>
        /// Sent on the combat channel whatever the combat model is.
        /// </summary>
        internal static void RequestSelectBanHero(int heroRoleID)
        {
            // Ids of zero or below are dropped and never sent.
            if (0 < heroRoleID)
            {
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)EPvpSubProtcol.PVP_SUB_SELECT_BAN, new object[] { heroRoleID }, 0, 0);
            }
        }

        /// <summary>
        /// Same guard as RequestSelectBanHero; a non-positive id makes the call a no-op.
        /// </summary>
        internal static void RequestConfirmBanHero(int heroRoleID)
        {
            if (0 < heroRoleID)
            {
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)EPvpSubProtcol.PVP_SUB_CONFIRM_BAN, new object[] { heroRoleID }, 0, 0);
            }
        }

        // 格式: 0_1 代表 0队伍第一个位置, 返回0(友军队伍)
        public static TeamType GetUIPlayerItemTeamType(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return TeamType.FriendTeam;
            }
            
            // Splitting a non-empty string always yields at least one element, so index 0 is safe
            // and the null check below always passes.
            string[] strArray = key.Split('_');
            if (strArray != null)
            {
                // Only an exact "0" means the friendly team. For example, "0_2" is friendly, while
                // "1_2", "00_2" and "_2" all give the enemy team.
                return ("0".Equals(strArray[0]))
                    ? TeamType.FriendTeam
                    : TeamType.EnemyTeam;
            }
            return TeamType.FriendTeam;
        }

        // 格式: 0_1 代表 0队伍第一个位置, 返回1(座位序号)
        public static int GetUIPlayerItemPosition(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return 0;
            }

            int seatPos = 0;
            string[] strArray = key.Split('_');
            // Examples: "1_3" gives 3, "1" gives 0 because there is no second part, and "1_x"
            // gives 0.
            if (strArray != null && 1 < strArray.Length)
            {
                // A missing or unparseable position gives 0, which is also the local player's
                // seat.
                int.TryParse(strArray[1], out seatPos);
            }
            
            return seatPos;
        }

    }
}
