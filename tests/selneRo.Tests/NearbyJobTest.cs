/*
 * Feeds near-friend search answers (32/3) through the hall packet path and checks where they land:
 * in the NearFriendData singleton and, with the friends panel shown, in its nearby table. Each
 * test disposes and destroys that singleton in its finally block, so the next test starts from a
 * fresh instance that holds none of these players.
 */
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.UIScript;
using UnityEngine;
using Object = UnityEngine.Object;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class NearbyJobTest
    {
        // the players found near the player's location (near-friend 3) are what the nearby list shows
        [Fact]
        public void SearchAnswerListsThePlayersNearby()
        {
            NearFriendData near = TSingleton<NearFriendData>.GetInstance();
            try
            {
                // Raised collects the argument of every UI event of this kind fired while the
                // delivery runs; exactly one is expected here, carrying the value 1.
                var found = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyResearch, () =>
                    HallPackets.Deliver(32, 3, s =>
                    {
                        // The leading byte is the number of player records that follow. Each
                        // record is the same run of fields, with the char id first and the name as
                        // the string.
                        s.WriteByte(1);
                        s.WriteInt(10002); s.WriteShort(1); s.WriteInt(1); s.WriteInt(3); s.WriteInt(120); s.WriteBString("Buddy"); s.WriteInt(1);
                    }));

                Assert.Equal(1, Assert.Single(found));
                // The one player can be reached both by list position 0 and by its char id 10002.
                Assert.Equal("Buddy", near.GetNearFriendInfoFromIdx(0).name);
                Assert.Equal("Buddy", near.GetNearFriendInfoFromCharId(10002).name);
            }
            finally
            {
                near.Dispose();
                TSingleton<NearFriendData>.Destory();
            }
        }

        // a search that finds five players lists the first four on the friends screen's nearby page
        [Fact]
        public void SearchFindingFivePlayersListsFour()
        {
            NearFriendData near = TSingleton<NearFriendData>.GetInstance();
            GameObject panel = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/MainInterface/Friends/FriendsPanel"));
            try
            {
                // Show runs before the delivery, so the row count below reflects what the open
                // page does with an answer that arrives while it is showing.
                panel.transform.Find("NearFriendsPanel").GetComponent<NearFriendsPanel>().Show();
                HallPackets.Deliver(32, 3, s =>
                {
                    s.WriteByte(5);
                    for (int i = 0; i < 5; i++)
                    {
                        // The char ids run from 10002 to 10006 and the names from Buddy0 to
                        // Buddy4.
                        s.WriteInt(10002 + i); s.WriteShort(1); s.WriteInt(1); s.WriteInt(3); s.WriteInt(120); s.WriteBString("Buddy" + i); s.WriteInt(1);
                    }
                });

                // Five records go in and four rows come out.
                Assert.Equal(4, panel.transform.Find("NearFriendsPanel/SubPanel/Table").childCount);
            }
            finally
            {
                Object.DestroyImmediate(panel);
                near.Dispose();
                TSingleton<NearFriendData>.Destory();
            }
        }
    }
}
