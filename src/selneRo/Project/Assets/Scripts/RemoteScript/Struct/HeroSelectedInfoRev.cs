/*
 * Processes the player's selected hero lineup. Read decodes an int size and that many triples of
 * position, instanceid and roleid. Invoke moves the game from the Login or CreatPlayer state into
 * the Hall and leaves any other state as it is. It then drops the parsed list.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using selneRo.Project.Assets.Scripts.GameStates;
    using xGameUtility;

    internal class HeroSelectedInfoRev : AutoIReceriver<HeroSelectedInfoRev>
    {
        private int size;
        private List<stPlayerHeroInfo> heroList;

        public bool Read(BaseStructRev mRev)
        {
            this.heroList = new List<stPlayerHeroInfo>();
            try
            {
                this.size = mRev.ReadInt();
                for (int i = 0; i < this.size; i++)
                {
                    stPlayerHeroInfo item;
                    item.position = mRev.ReadInt();
                    item.instanceid = mRev.ReadInt();
                    item.roleid = mRev.ReadInt();
                    this.heroList.Add(item);
                }
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // Only these two states lead to the change to Hall, so the same message arriving in
            // the Hall or in a battle causes no transition.
            if ((TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_Login) || (TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_CreatPlayer))
            {
                TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_Hall);
            }
            this.heroList = null;
        }

        public bool ShouldInvoke() {
            return true;
        }

        /// <summary>
        /// Sequential layout with Pack=1 places the three ints back to back, 12 bytes in all, in
        /// the same order that Read consumes them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
        private struct stPlayerHeroInfo
        {
            public int position;
            public int instanceid;
            public int roleid;
        }
    }
}
