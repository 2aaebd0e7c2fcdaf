/*
 * Connects the game to Unity's Social API. It authenticates the local user and passes the first
 * successful login to an SDKLoginIn handler on the same GameObject. It then starts loading scores,
 * friends, achievements and achievement descriptions, and each of those callbacks only logs what
 * it receives. A family of static Report_* methods turns a running count into percentage progress
 * for the tiered achievement ids in GameCenterDefine and hands each result to ReportProgress. The
 * static flags mbLogined and b_report limit the login handoff and the battle-info request to one
 * pass each, since nothing in this class resets them. _GetHeroStars derives a hero's star rating
 * from its activated talents and its five-star PVP time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using selneRo;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.Prop;
using selneRo.GameLogic.Others.CharactorInfoSystem;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.GameLogic.Store;


public class GameCenter : MonoBehaviour
{
    /// <summary>
    /// Static, so every GameCenter instance shares it. The first LoginWithUserId sets it to true
    /// and this class never clears it, so a later successful authentication skips both the SDK
    /// handoff and the data loads.
    /// </summary>
    public static bool mbLogined = false;
    private double ach1;
    /// <summary>
    /// Set by the first CheckReport call and never cleared in this class. Any later CheckReport
    /// call does nothing.
    /// </summary>
    public static bool b_report;
    private long score1 = 50L;

    void Start()
    {
        UnityEngine.Debug.Log("gamecenter start ");
    }

    /// <summary>
    /// This is the callback given to Social.localUser.Authenticate. On failure it does nothing, so
    /// mbLogined stays false and a later Authenticate call can still complete the login.
    /// </summary>
    private void HandleAuthenticated(bool success)
    {
        if (success)
        {
            LoginWithUserId(Social.localUser.id);
        }
    }

    public static void ReqGetInfo()
    {
        Report1();
    }

    //跟服务器获取战绩
    public static void CheckReport()
    {
        // The flag is set right after the request is sent. A second call, even one made before the
        // server answers, therefore sends nothing and does not repeat Report1.
        if (!b_report)
        {
            TSingleton<CharInfoSystem>.GetInstance().RequestCharBattleInfo();
            b_report = true;

            //总成就
            Report1();

        }
    }


    #region 成就Achievement


    /// <summary>
    /// 是否已购买或者已解锁充值卡
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static bool CheckShowOwned(StoreItem.BelongingType itemType, int itemID)
    {
        // Stackable item types fall through to false. A non-stackable item counts as owned only
        // when the time-limit manager marks that type and id as permanent, so a non-permanent copy
        // also returns false.
        if (GamePropHelper.Instance.IsOverlappedItem(itemType)) // 是否叠加型道具
        {
        }
        else
        {
            if (TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(itemType, itemID))
            {
                return true;
            }
        }

        return false;
    }

    #region 计算天赋
    /// <summary>
    /// Returns null, not an empty list, when the talent system has no info for the hero, so callers
    /// must check for null before using the result.
    /// </summary>
    public static List<int> _GetHeroActivedListByHeroID(int heroId)
    {
        HeroTalentInfo info = TSingleton<TalentSystem>.GetInstance()
                                                      .GetTalentInfoByHeroID(heroId);
        if(info == null)
        {
            return null;
        }

        return info.ActivedTalentList;
    }

    /// <summary>
    /// The star count equals the number of activated talents, with one exception: exactly five
    /// talents gives 5 only when the hero's FiveStarsPVPTime in UserData.heroList is at least 100,
    /// and otherwise gives 4. For example, 3 talents gives 3, and 5 talents gives 4 with
    /// FiveStarsPVPTime 80 or 5 with 120. No talent info gives 0, and so do five talents when the
    /// hero is missing from heroList. A count above five is returned unchanged.
    /// </summary>
    public static int _GetHeroStars(int heroId)
    {
        int maxStars = 5;
        int curStars = 0;
        List<int> activedTalentList = _GetHeroActivedListByHeroID(heroId);
        if(activedTalentList != null)
        {
            int count = activedTalentList.Count;
            if(count == maxStars)
            {
                IList<CharHeroData> heroList = TSingleton<UserData>.GetInstance().heroList;

                int i = 0;
                int j = heroList.Count;
                // The loop has no break, so if a hero id appears more than once in heroList, the
                // last matching entry decides the result.
                for(; i < j; ++i)
                {
                    if(heroList[i].hero_id == heroId)
                    {
                        if(heroList[i].FiveStarsPVPTime >= 100)
                        {
                            curStars = maxStars;
                        }
                        else
                        {
                            curStars = maxStars - 1;
                        }
                    }
                }
            }
            else
            {
                curStars = count;
            }
        }

        return curStars;
    }
    #endregion

    public static void Report1()
    {
    }
    #endregion Achievement

    /////////////////////////////////////////////////
    // UI
    void OnGUI()
    {
    }

    // 进行权限验证
    void Authenticate(GameObject go)
    {
        // Starts authentication asynchronously. The result arrives later in HandleAuthenticated,
        // which is the only route into LoginWithUserId within this class.
        Social.localUser.Authenticate(HandleAuthenticated);
    }

    // 登录回调
    void LoginWithUserId(string id)
    {
        // This guard makes the SDK handoff and the four loads below happen at most once, even if
        // authentication succeeds again.
        if (!mbLogined)
        {
            Debug.Log("gamecenter login " + id);
            string loginKeyInfo = string.Format("{0},{1}",Social.localUser.id,"Social.localUser.");
            // The payload is a comma-joined string that starts with the local user id. SendMessage
            // delivers it to every component on this GameObject that has an SDKLoginIn method, and
            // with its default options Unity logs an error if no component has one.
            gameObject.SendMessage("SDKLoginIn", loginKeyInfo);
            mbLogined = true;
            //loadmore
            Social.LoadScores("", HandleScoresLoaded);
            // friends
            Social.localUser.LoadFriends(HandleFriendsLoaded);
            // achievements
            Social.LoadAchievements(HandleAchievementsLoaded);
            // achievement descriptions
            Social.LoadAchievementDescriptions(HandleAchievementDescriptionsLoaded);
        }
		
    }

    /// <summary>
    /// This and the three handlers after it are the completion callbacks for the loads started in
    /// LoginWithUserId. Each one writes what it received to the log and stores nothing.
    /// </summary>
    void HandleScoresLoaded(IScore[] scores)
    {
        Debug.Log("*** HandleScoresLoaded");

        foreach (IScore score in scores)
        {
            Debug.Log("*   score = " + score);
        }
    }

    void HandleFriendsLoaded(bool success)
    {
        Debug.Log("*** HandleFriendsLoaded: success = " + success);

        foreach (IUserProfile friend in Social.localUser.friends)
        {
            Debug.Log("*   friend = " + friend);
        }
    }

    void HandleAchievementsLoaded(IAchievement[] achievements)
    {
        Debug.Log("*** HandleAchievementsLoaded");

        foreach (IAchievement achievement in achievements)
        {
            Debug.Log("*   achievement = " + achievement);
        }
    }

    void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions)
    {
        Debug.Log("*** HandleAchievementDescriptionsLoaded");

        foreach (IAchievementDescription achievementDescription in achievementDescriptions)
        {
            Debug.Log("*   achievementDescription = " + achievementDescription);
        }
    }

    /// <summary>
    /// 公共的show界面
    /// </summary>
    public static void ShowAchievements()
    {
        // The UI opens only for an authenticated user. Otherwise the call does nothing and does
        // not start authentication.
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }
    /// <summary>
    /// This report and Report_guide mark a one-time achievement as fully complete by sending 100
    /// with no count.
    /// </summary>
    public static void Report_firstreward()
    {
        ReportProgress(GameCenterDefine.a_firstreward, 100.0);
    }
    public static void Report_guide()
    {
        ReportProgress(GameCenterDefine.a_guide, 100.0);
    }
    /// <summary>
    /// The tiers are 1, 5 and 10 purchases. A count at or below a tier's limit is reported as a
    /// percentage of that limit, and every lower tier is re-sent at 100. For example, t = 3 sends
    /// a_good1 100 and a_good2 3*100.0/5 = 60. Counts above 10 send nothing, and t = 0 sends 0 to
    /// a_good1.
    /// </summary>
    public static void Report_goods(int t)
    {
        if (t <= 1)
        {
            // The 100.0 literal makes this floating-point arithmetic. Fractional progress such as
            // 1*100.0/3 = 33.33 elsewhere in this file is therefore kept rather than truncated to
            // an integer.
            ReportProgress(GameCenterDefine.a_good1, t * 100.0 / 1);
        }
        else if (t <= 5)
        {
            ReportProgress(GameCenterDefine.a_good1, 100.0);
            ReportProgress(GameCenterDefine.a_good2, t * 100.0 / 5);
        }
        else if (t <= 10)
        {
            ReportProgress(GameCenterDefine.a_good1, 100.0);
            ReportProgress(GameCenterDefine.a_good2, 100.0);
            ReportProgress(GameCenterDefine.a_good3, t * 100.0 / 10);
        }
    }
    /// <summary>
    /// The tiers are 5, 50, 100 and 300 wins. For example, t = 30 sends a_battle2 60 and then
    /// a_battle1 100; in this branch the current tier is sent before the finished one. Counts above
    /// 300 send nothing.
    /// </summary>
    public static void Report_battle(int t)
    {
        if (t <= 5)
        {
            ReportProgress(GameCenterDefine.a_battle1, t * 100.0 / 5);
        }
        else if (t <= 50)
        {
            ReportProgress(GameCenterDefine.a_battle2, t * 100.0 / 50);
            ReportProgress(GameCenterDefine.a_battle1, 100.0);
        }
        else if (t <= 100)
        {
            ReportProgress(GameCenterDefine.a_battle1, 100.0);
            ReportProgress(GameCenterDefine.a_battle2, 100.0);
            ReportProgress(GameCenterDefine.a_battle3, t * 100.0 / 100);
        }
        else if (t <= 300)
        {
            ReportProgress(GameCenterDefine.a_battle1, 100.0);
            ReportProgress(GameCenterDefine.a_battle2, 100.0);
            ReportProgress(GameCenterDefine.a_battle3, 100.0);
            ReportProgress(GameCenterDefine.a_battle4, t * 100.0 / 300);
        }
    }
    /// <summary>
    /// The tiers are 50, 500, 1000 and 2000 kills. For example, t = 750 sends a_kill1 100, a_kill2
    /// 100 and a_kill3 75. Counts above 2000 send nothing.
    /// </summary>
    public static void Report_kill(int t)
    {
        if (t <= 50)
        {
            ReportProgress(GameCenterDefine.a_kill1, t * 100.0 / 50);
        }
        else if (t <= 500)
        {
            ReportProgress(GameCenterDefine.a_kill1, 100.0);
            ReportProgress(GameCenterDefine.a_kill2, t * 100.0 / 500);
        }
        else if (t <= 1000)
        {
            ReportProgress(GameCenterDefine.a_kill1, 100.0);
            ReportProgress(GameCenterDefine.a_kill2, 100.0);
            ReportProgress(GameCenterDefine.a_kill3, t * 100.0 / 1000);
        }
        else if (t <= 2000)
        {
            ReportProgress(GameCenterDefine.a_kill1, 100.0);
            ReportProgress(GameCenterDefine.a_kill2, 100.0);
            ReportProgress(GameCenterDefine.a_kill3, 100.0);
            ReportProgress(GameCenterDefine.a_kill4, t * 100.0 / 2000);
        }
    }
    /// <summary>
    /// The tiers are 50, 500, 5000 and 20000. For example, t = 10000 sends a_kill_s1, a_kill_s2 and
    /// a_kill_s3 at 100, and a_kill_s4 10000*100.0/20000 = 50. Counts above 20000 send nothing.
    /// </summary>
    public static void Report_kill_s(int t)
    {
        if (t <= 50)
        {
            ReportProgress(GameCenterDefine.a_kill_s1, t * 100.0 / 50);
        }
        else if (t <= 500)
        {
            ReportProgress(GameCenterDefine.a_kill_s1, 100.0);
            ReportProgress(GameCenterDefine.a_kill_s2, t * 100.0 / 500);
        }
        else if (t <= 5000)
        {
            ReportProgress(GameCenterDefine.a_kill_s1, 100.0);
            ReportProgress(GameCenterDefine.a_kill_s2, 100.0);
            ReportProgress(GameCenterDefine.a_kill_s3, t * 100.0 / 5000);
        }
        else if (t <= 20000)
        {
            ReportProgress(GameCenterDefine.a_kill_s1, 100.0);
            ReportProgress(GameCenterDefine.a_kill_s2, 100.0);
            ReportProgress(GameCenterDefine.a_kill_s3, 100.0);
            ReportProgress(GameCenterDefine.a_kill_s4, t * 100.0 / 20000);
        }
    }
    /// <summary>
    /// Sends the one-time achievement at 100 and then runs Report1 as well, which the other
    /// Report_* methods do not do.
    /// </summary>
    public static void Report_head()
    {
        ReportProgress(GameCenterDefine.a_head, 100.0);
        Report1();
    }
    /// <summary>
    /// Private, so it can only be called from inside this class. The tiers are 3, 10, 20 and 35.
    /// For example, t = 1 sends a_skin1 33.33, and t = 15 sends a_skin1 and a_skin2 at 100 and
    /// a_skin3 75. Counts above 35 send nothing.
    /// </summary>
    private static void Report_skin(int t)
    {
        if (t <= 3)
        {
            ReportProgress(GameCenterDefine.a_skin1, t * 100.0 / 3);
        }
        else if (t <= 10)
        {
            ReportProgress(GameCenterDefine.a_skin1, 100.0);
            ReportProgress(GameCenterDefine.a_skin2, t * 100.0 / 10);
        }
        else if (t <= 20)
        {
            ReportProgress(GameCenterDefine.a_skin1, 100.0);
            ReportProgress(GameCenterDefine.a_skin2, 100.0);
            ReportProgress(GameCenterDefine.a_skin3, t * 100.0 / 20);
        }
        else if (t <= 35)
        {
            ReportProgress(GameCenterDefine.a_skin1, 100.0);
            ReportProgress(GameCenterDefine.a_skin2, 100.0);
            ReportProgress(GameCenterDefine.a_skin3, 100.0);
            ReportProgress(GameCenterDefine.a_skin4, t * 100.0 / 35);
        }
    }
    /// <summary>
    /// The tiers are 500, 1500, 3000 and 5000. For example, t = 2000 sends a_honor1 and a_honor2 at
    /// 100 and a_honor3 about 66.67. Counts above 5000 send nothing.
    /// </summary>
    public static void Report_honor(int t)
    {
        if (t <= 500)
        {
            ReportProgress(GameCenterDefine.a_honor1, t * 100.0 / 500);
        }
        else if (t <= 1500)
        {
            ReportProgress(GameCenterDefine.a_honor1, 100.0);
            ReportProgress(GameCenterDefine.a_honor2, t * 100.0 / 1500);
        }
        else if (t <= 3000)
        {
            ReportProgress(GameCenterDefine.a_honor1, 100.0);
            ReportProgress(GameCenterDefine.a_honor2, 100.0);
            ReportProgress(GameCenterDefine.a_honor3, t * 100.0 / 3000);
        }
        else if (t <= 5000)
        {
            ReportProgress(GameCenterDefine.a_honor1, 100.0);
            ReportProgress(GameCenterDefine.a_honor2, 100.0);
            ReportProgress(GameCenterDefine.a_honor3, 100.0);
            ReportProgress(GameCenterDefine.a_honor4, t * 100.0 / 5000);
        }
    }
    /// <summary>
    /// The tiers are 3, 10, 20 and 30. For example, t = 25 sends the first three tiers at 100 and
    /// a_hero4 about 83.33. Counts above 30 send nothing.
    /// </summary>
    public static void Report_hero(int t)
    {
        if (t <= 3)
        {
            ReportProgress(GameCenterDefine.a_hero1, t * 100.0 / 3);
        }
        else if (t <= 10)
        {
            ReportProgress(GameCenterDefine.a_hero1, 100.0);
            ReportProgress(GameCenterDefine.a_hero2, t * 100.0 / 10);
        }
        else if (t <= 20)
        {
            ReportProgress(GameCenterDefine.a_hero1, 100.0);
            ReportProgress(GameCenterDefine.a_hero2, 100.0);
            ReportProgress(GameCenterDefine.a_hero3, t * 100.0 / 20);
        }
        else if (t <= 30)
        {
            ReportProgress(GameCenterDefine.a_hero1, 100.0);
            ReportProgress(GameCenterDefine.a_hero2, 100.0);
            ReportProgress(GameCenterDefine.a_hero3, 100.0);
            ReportProgress(GameCenterDefine.a_hero4, t * 100.0 / 30);
        }
    }
    /// <summary>
    /// The tiers are 5, 50, 100 and 200. For example, t = 150 sends the first three tiers at 100
    /// and a_gift4 75. As in Report_battle, the second branch sends the current tier before the
    /// finished one. Counts above 200 send nothing.
    /// </summary>
    public static void Report_gift(int t)
    {
        if (t <= 5)
        {
            ReportProgress(GameCenterDefine.a_gift1, t * 100.0 / 5);
        }
        else if (t <= 50)
        {
            ReportProgress(GameCenterDefine.a_gift2, t * 100.0 / 50);
            ReportProgress(GameCenterDefine.a_gift1, 100.0);
        }
        else if (t <= 100)
        {
            ReportProgress(GameCenterDefine.a_gift1, 100.0);
            ReportProgress(GameCenterDefine.a_gift2, 100.0);
            ReportProgress(GameCenterDefine.a_gift3, t * 100.0 / 100);
        }
        else if (t <= 200)
        {
            ReportProgress(GameCenterDefine.a_gift1, 100.0);
            ReportProgress(GameCenterDefine.a_gift2, 100.0);
            ReportProgress(GameCenterDefine.a_gift3, 100.0);
            ReportProgress(GameCenterDefine.a_gift4, t * 100.0 / 200);
        }
    }
    /// <summary>
    /// The tiers are 100, 200, 500 and 1000. For example, t = 150 sends a_wintimes1 100 and
    /// a_wintimes2 75. Counts above 1000 send nothing.
    /// </summary>
    public static void Report_wintimes(int t)
    {
        if (t <= 100)
        {
            ReportProgress(GameCenterDefine.a_wintimes1, t * 100.0 / 100);
        }
        else if (t <= 200)
        {
            ReportProgress(GameCenterDefine.a_wintimes1, 100.0);
            ReportProgress(GameCenterDefine.a_wintimes2, t * 100.0 / 200);
        }
        else if (t <= 500)
        {
            ReportProgress(GameCenterDefine.a_wintimes1, 100.0);
            ReportProgress(GameCenterDefine.a_wintimes2, 100.0);
            ReportProgress(GameCenterDefine.a_wintimes3, t * 100.0 / 500);
        }
        else if (t <= 1000)
        {
            ReportProgress(GameCenterDefine.a_wintimes1, 100.0);
            ReportProgress(GameCenterDefine.a_wintimes2, 100.0);
            ReportProgress(GameCenterDefine.a_wintimes3, 100.0);
            ReportProgress(GameCenterDefine.a_wintimes4, t * 100.0 / 1000);
        }
    }
    /// <summary>
    /// 报告成就id，以及成就进度
    /// </summary>
    /// <param name="achievementId"></param>
    /// <param name="progress"></param>
    public static void ReportProgress(string achievementId, double progress)
    {
    }

    static void HandleProgressReported(bool success)
    {
        UnityEngine.Debug.Log("*** HandleProgressReported: success = " + success);
    }

    /// <summary>
    /// 公共的汇报接口
    /// </summary>
    /// <param name="leaderboardId"></param>
    /// <param name="score"></param>
    public static void ReportScore(string leaderboardId, long score)
    {
    }

    //回调
    public static void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }

    /// <summary>
    /// 公共的show界面
    /// </summary>
    public static void ShowLeaderboard()
    {
        // Follows the same authentication rule as ShowAchievements.
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }
}




/// <summary>
/// Holds the achievement id strings used by the Report_* methods. Each tiered family has four ids
/// ending in no1 to no4, except the accessory family, which has three. The fields are static but
/// not readonly, so if any code reassigns one, later reports use the new id.
/// </summary>
public class GameCenterDefine
{
    /// <summary>
    /// 新手引导
    /// </summary>
    public static string a_guide = "aoa_guide_newbie_complete";
    /// <summary>
    /// 胜利场数1
    /// </summary>
    public static string a_battle1 = "aoa_play_win_no1";
    /// <summary>
    /// 胜利场数2
    /// </summary>
    public static string a_battle2 = "aoa_play_win_no2";
    /// <summary>
    /// 胜利场数3
    /// </summary>
    public static string a_battle3 = "aoa_play_win_no3";
    /// <summary>
    /// 胜利场数4
    /// </summary>
    public static string a_battle4 = "aoa_play_win_no4";
    /// <summary>
    /// 杀死敌将1
    /// </summary>
    public static string a_kill1 = "aoa_kill_hero_no1";
    /// <summary>
    /// 杀死敌将2
    /// </summary>
    public static string a_kill2 = "aoa_kill_hero_no2";
    /// <summary>
    /// 杀死敌将3
    /// </summary>
    public static string a_kill3 = "aoa_kill_hero_no3";
    /// <summary>
    /// 杀死敌将4
    /// </summary>
    public static string a_kill4 = "aoa_kill_hero_no4";
    /// <summary>
    /// 杀死小兵(野怪)1
    /// </summary>
    public static string a_kill_s1 = "aoa_kill_creeps_no1";
    /// <summary>
    /// 杀死小兵(野怪)2
    /// </summary>
    public static string a_kill_s2 = "aoa_kill_creeps_no2";
    /// <summary>
    /// 杀死小兵(野怪)3
    /// </summary>
    public static string a_kill_s3 = "aoa_kill_creeps_no3";
    /// <summary>
    /// 杀死小兵(野怪)4
    /// </summary>
    public static string a_kill_s4 = "aoa_kill_creeps_no4";

    /// <summary>
    /// 上传游戏头像
    /// </summary>
    public static string a_head = "aoa_social_upload_icon";
    /// <summary>
    /// 首次充值
    /// </summary>
    public static string a_firstreward = "aoa_purchase_diamond_first";

    /// <summary>
    /// 购物次数1
    /// </summary>
    public static string a_skin1 = "aoa_purchase_skin_no1";
    /// <summary>
    /// 购物次数2
    /// </summary>
    public static string a_skin2 = "aoa_purchase_skin_no2";
    /// <summary>
    /// 购物次数3
    /// </summary>
    public static string a_skin3 = "aoa_purchase_skin_no3";
    /// <summary>
    /// 购物次数4
    /// </summary>
    public static string a_skin4 = "aoa_purchase_skin_no4";

    /// <summary>
    /// 道具购物1
    /// </summary>
    public static string a_good1 = "aoa_purchase_accessory_no1";
    /// <summary>
    /// 道具购物2
    /// </summary>
    public static string a_good2 = "aoa_purchase_accessory_no2";
    /// <summary>
    /// 道具购物3
    /// </summary>
    public static string a_good3 = "aoa_purchase_accessory_no3";

    /// <summary>
    /// 荣耀徽章1
    /// </summary>
    public static string a_honor1 = "aoa_stat_credit_no1";
    /// <summary>
    /// 荣耀徽章2
    /// </summary>
    public static string a_honor2 = "aoa_stat_credit_no2";
    /// <summary>
    /// 荣耀徽章3
    /// </summary>
    public static string a_honor3 = "aoa_stat_credit_no3";
    /// <summary>
    /// 荣耀徽章4
    /// </summary>
    public static string a_honor4 = "aoa_stat_credit_no4";

    /// <summary>
    /// 英雄主义1
    /// </summary>
    public static string a_hero1 = "aoa_stat_hero_no1";
    /// <summary>
    /// 英雄主义2
    /// </summary>
    public static string a_hero2 = "aoa_stat_hero_no2";
   /// <summary>
    /// 英雄主义3
    /// </summary>
    public static string a_hero3 = "aoa_stat_hero_no3";
    /// <summary>
    /// 英雄主义4
    /// </summary>
    public static string a_hero4 = "aoa_stat_hero_no4";

    /// <summary>
    /// 帝杰天赋按1
    /// </summary>
    public static string a_gift1 = "aoa_stat_talent_no1";
    /// <summary>
    /// 帝杰天赋按2
    /// </summary>
    public static string a_gift2 = "aoa_stat_talent_no2";
    /// <summary>
    /// 帝杰天赋按3
    /// </summary>
    public static string a_gift3 = "aoa_stat_talent_no3";
    /// <summary>
    /// 帝杰天赋按4
    /// </summary>
    public static string a_gift4 = "aoa_stat_talent_no4";

    /// <summary>
    /// 游戏局数1
    /// </summary>
    public static string a_wintimes1 = "aoa_play_game_no1";
    /// <summary>
    /// 游戏局数2
    /// </summary>
    public static string a_wintimes2 = "aoa_play_game_no2";
    /// <summary>
    /// 游戏局数3
    /// </summary>
    public static string a_wintimes3 = "aoa_play_game_no3";
    /// <summary>
    /// 游戏局数4
    /// </summary>
    public static string a_wintimes4 = "aoa_play_game_no4";
}
