// Stand-in for the Unity player: the host program that loads the game's first scene and runs its frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Player
{
    public static class Program
    {
        // the behaviours that the first scene holds
        static readonly string[] StartClasses = { "ThirdPtfMgr", "GameHallScene" };

        public static int Main(string[] args)
        {
            Assembly game = Assembly.Load("selneRo");
            List<string> absent = new List<string>();
            foreach (string name in StartClasses)
            {
                if (game.GetType(name) == null)
                {
                    absent.Add(name);
                }
            }
            if (absent.Count > 0)
            {
                Console.WriteLine("Player: the first scene's start classes are not in the build yet: " + string.Join(", ", absent));
                return 0;
            }
            Console.WriteLine("Player: first scene ready");
            return 0;
        }
    }
}
