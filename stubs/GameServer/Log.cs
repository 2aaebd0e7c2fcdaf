// Stand-in for the game's server: the console log, one line per request.
using System;

namespace GameServer
{
    public static class Log
    {
        private static readonly object s_Lock = new object();

        public static void Line(string who, string text)
        {
            lock (s_Lock)
            {
                Console.WriteLine("{0:HH:mm:ss.fff} [{1}] {2}", DateTime.Now, who, text);
            }
        }
    }
}
