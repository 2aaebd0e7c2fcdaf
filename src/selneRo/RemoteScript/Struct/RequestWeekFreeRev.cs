/*
 * Reads the week-free hero list and passes it to WeekFreeHeroManager inside Read itself, so Invoke
 * has nothing left to do. The packet holds an int count, a short hero count and then that many int
 * hero ids.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.WeekFree;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class RequestWeekFreeRev : AutoIReceriver<RequestWeekFreeRev>, IReceriver
    {
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                int count = mRev.ReadInt();
                int heroCount = mRev.ReadShort();
                // A zero or negative hero count returns false before anything reaches the manager.
                if (heroCount <= 0)
                {
                    return false;
                }
                int[] weekFreeHeroIds = new int[heroCount];
                for (int i = 0; i < heroCount; i++)
                {
                    weekFreeHeroIds[i] = mRev.ReadInt();
                }

                TSingleton<WeekFreeHeroManager>.GetInstance().OnServerNotifyWeekFreeHeros(count, weekFreeHeroIds);
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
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
    }
}
