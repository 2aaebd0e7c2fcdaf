// Stand-in for the game's server: delayed work (revives, battle clocks, match making) run under the world lock.
using System;
using System.Collections.Generic;
using System.Threading;
using GameServer.State;

namespace GameServer
{
    public static class Scheduler
    {
        /// <summary>Pending timers, held so they are not collected before they fire.</summary>
        private static readonly HashSet<Timer> s_Pending = new HashSet<Timer>();

        /// <summary>
        /// Runs the action once after the given seconds, holding the world lock, and logs what it
        /// returns (nothing when it returns null).
        /// </summary>
        public static void After(double seconds, string who, Func<string> action)
        {
            Timer[] holder = new Timer[1];
            lock (s_Pending)
            {
                holder[0] = new Timer(delegate
                {
                    lock (s_Pending)
                    {
                        s_Pending.Remove(holder[0]);
                    }
                    string done;
                    lock (World.Sync)
                    {
                        try
                        {
                            done = action();
                        }
                        catch (Exception e)
                        {
                            done = "failed: " + e.GetType().Name + ": " + e.Message;
                        }
                    }
                    if (done != null)
                    {
                        Log.Line(who, done);
                    }
                    holder[0].Dispose();
                }, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                s_Pending.Add(holder[0]);
                holder[0].Change(TimeSpan.FromSeconds(seconds), Timeout.InfiniteTimeSpan);
            }
        }
    }
}
