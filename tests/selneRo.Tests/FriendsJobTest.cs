/*
 * Drives the friend screens with social packets (main command 26) that HallPackets packs and hands
 * to NetManager, then reads the results from FriendSystem.Instance or from an instantiated
 * FriendsPanel prefab. Friend writes one friend record, and FriendList puts a count byte before a
 * run of them, so each test gives its friends as id and name pairs. Tests that fill
 * FriendSystem.Instance dispose it in a finally block, because every test here uses that same
 * singleton.
 */
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using UnityEngine;
using Xunit;

namespace selneRo.Tests
{
    public class FriendsJobTest
    {
        // one friend of UpdateFriendListRev (26/5), field by field as it reads them
        internal static void Friend(BaseStructSend s, int charId, string name)
        {
            s.WriteInt(charId); s.WriteShort(1); s.WriteInt(0); s.WriteInt(0);
            s.WriteByte(1); s.WriteInt(1);
            HallPackets.Text(s, name); HallPackets.Text(s, "selneRo 1");
            s.WriteShort(1); s.WriteShort(120); s.WriteByte(0); s.WriteInt(1); s.WriteInt(0);
            s.WriteInt(0); s.WriteInt(0); s.WriteShort(0); HallPackets.Text(s, ""); HallPackets.Text(s, "");
        }

        /// <summary>
        /// Arguments alternate an int id and a string name, and the casts throw on anything else.
        /// FriendList(10002, "Buddy", 10003, "Carol") writes the count 2 and then two records.
        /// </summary>
        internal static void FriendList(params object[] idsAndNames)
        {
            HallPackets.Deliver(26, 5, s =>
            {
                // The byte cast keeps only the low eight bits, so 256 pairs would be announced as
                // a count of 0.
                s.WriteByte((byte)(idsAndNames.Length / 2));
                for (int i = 0; i < idsAndNames.Length; i += 2) Friend(s, (int)idsAndNames[i], (string)idsAndNames[i + 1]);
            });
        }

        // the friend list the server sends is the list the friends page shows; a delete answer takes one off
        [Fact]
        public void FriendListThenDeleteLeavesTheOtherFriend()
        {
            try
            {
                FriendList(10002, "Buddy", 10003, "Carol");
                Assert.Equal(new[] { "Buddy", "Carol" }, FriendSystem.Instance.FriendList.ConvertAll(f => f.FriendName));

                // A zero first int is the accepted answer, followed by the deleted id 10002. The
                // refusal below sends only the nonzero code 1012 and nothing after it.
                HallPackets.Deliver(26, 3, s => { s.WriteInt(0); s.WriteInt(10002); s.WriteShort(1); });
                Assert.Equal("Carol", Assert.Single(FriendSystem.Instance.FriendList).FriendName);

                // a refused delete keeps the friend
                HallPackets.Deliver(26, 3, s => { s.WriteInt(1012); });
                Assert.Single(FriendSystem.Instance.FriendList);
            }
            finally
            {
                // This runs even when an assertion fails, so the next test never starts with this
                // one's FriendSystem.Instance still undisposed.
                FriendSystem.Instance.Dispose();
            }
        }

        // the add-friend page opens on its search page (with the player's own id to give to others), the first
        // time as every time
        [Fact]
        public void AddFriendPageOpensOnItsSearchPage()
        {
            GameObject panel = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/MainInterface/Friends/FriendsPanel"));
            try
            {
                AddFriendsPanel add = panel.transform.Find("AddFriendsPanel").GetComponent<AddFriendsPanel>();
                add.Show();
                Assert.True(panel.transform.Find("AddFriendsPanel/SearchTypePanel").gameObject.activeSelf);
                Assert.False(panel.transform.Find("AddFriendsPanel/InputAccountPanel").gameObject.activeSelf);
            }
            finally
            {
                // DestroyImmediate removes the instance at once, while Object.Destroy would wait
                // for the end of a frame.
                Object.DestroyImmediate(panel);
            }
        }

        // a friend request from the apply list, accepted: the asker becomes a friend and leaves the list, and the
        // screens listing requests are told to redraw
        [Fact]
        public void AcceptedRequestMovesTheAskerToTheFriends()
        {
            try
            {
                // The asker record differs from Friend's. It has one int fewer and no byte before
                // the names, and it stops where Friend's last five fields would begin, so Friend
                // cannot be reused for it.
                HallPackets.Deliver(26, 6, s =>
                {
                    s.WriteByte(1);
                    s.WriteInt(10003); s.WriteShort(1); s.WriteInt(0); s.WriteInt(1);
                    HallPackets.Text(s, "Carol"); HallPackets.Text(s, "selneRo 1");
                    s.WriteShort(1); s.WriteShort(120); s.WriteByte(0); s.WriteInt(1); s.WriteInt(0);
                });
                Assert.Equal(1, FriendSystem.Instance.ApplyCount.Value);

                // Raised collects each NotifyApplyListUpdated value raised while the 26/7 answer
                // is handled, and the last assertion expects exactly one.
                var redraws = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyApplyListUpdated, () =>
                    HallPackets.Deliver(26, 7, s =>
                    {
                        // After the leading byte and int, this line and the next four write
                        // exactly the fields Friend writes for 10003, "Carol".
                        s.WriteByte(1); s.WriteInt(0); s.WriteInt(10003);
                        s.WriteShort(1); s.WriteInt(0); s.WriteInt(0); s.WriteByte(1); s.WriteInt(1);
                        HallPackets.Text(s, "Carol"); HallPackets.Text(s, "selneRo 1");
                        s.WriteShort(1); s.WriteShort(120); s.WriteByte(0); s.WriteInt(1); s.WriteInt(0);
                        s.WriteInt(0); s.WriteInt(0); s.WriteShort(0); HallPackets.Text(s, ""); HallPackets.Text(s, "");
                    }));

                Assert.Empty(FriendSystem.Instance.ApplyList);
                Assert.Equal(0, FriendSystem.Instance.ApplyCount.Value);
                Assert.Equal("Carol", Assert.Single(FriendSystem.Instance.FriendList).FriendName);
                Assert.Single(redraws);
            }
            finally
            {
                FriendSystem.Instance.Dispose();
            }
        }
    }
}
