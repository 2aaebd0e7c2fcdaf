/*
 * Singleton that builds random player names from text assets holding '|'-separated entries. The
 * constructor calls Init to load the lists, and GetRandName reloads them if Clear or Dispose
 * emptied them. GetRandName rolls 0–99: a roll up to 70 gives a surname plus a given name from one
 * of four lists, and anything higher gives an entry from the English list.
 */
using UnityEngine;
using System;

namespace selneRo.Project.UIScript
{
    public class RandomNameManager : xGameUtility.TSingleton<RandomNameManager> ,IDisposable
    {
        System.Random rnd = new System.Random();
        private const string FILE = "res/Data/Names";
        private string[] strNames;

        public RandomNameManager()
        {
            TextAsset textAsset = (TextAsset)xGameUtility.FS.Load(FILE );
            strNames = textAsset.text.Split('|');
            Init();
        }

        public string GetRandName()
        {
            // Only item_Englist is checked as the loaded marker; Clear nulls all the lists
            // together, so this one check covers them.
            if (item_Englist == null)
            {
                Init();
            }
            // m falls in 0–99, and m <= 70 covers 71 of the 100 values, so about 71% of names come
            // from the Chinese lists.
            int m = UnityEngine.Random.Range(0, 1000000) % 100;
            if (m <= 70)
            {
                int j = UnityEngine.Random.Range(0, 1000000) % 100;//先求是否是双名还是单名;
                // j in 0–99 picks the given-name list: 0–20 MDouble, 21–40 WDouble, 41–60 MSingle,
                // 61–99 WSingle. The last two branches use the same list.
                if (j <= 20)
                {
                    return GetSub(item_China_Xing) + GetSub(item_China_MDouble);

                }
                else if (j <= 40 && j > 20)
                {
                    return GetSub(item_China_Xing) + GetSub(item_China_WDouble);
                }
                else if (j <= 60 && j > 40)
                {
                    return GetSub(item_China_Xing) + GetSub(item_China_MSingle);
                }
                else if (j <= 80 && j > 60)
                {
                    return GetSub(item_China_Xing) + GetSub(item_China_WSingle);
                }
                else if (j <= 100 && j > 80)
                {
                    return GetSub(item_China_Xing) + GetSub(item_China_WSingle);
                }
            }
            else
            {
                return GetSub(item_Englist);
            }
            return "null";
        }
        private string GetSub(string[] items)
        {
            int i = UnityEngine.Random.Range(0, items.Length - 1);
           
            return items[i];
        }
        private string[] item_Englist;
        private string[] Load(string name)
        {
            TextAsset textAsset = (TextAsset)xGameUtility.FS.Load(name);

            // Split keeps empty pieces, so a trailing '|' yields an empty last entry and empty
            // text yields one empty string.
            return textAsset.text.Split('|');
        }
        public void Init()
        {
            item_China_MDouble = Load( "res/Data/Name_China_MDouble");
            item_China_MSingle = Load("res/Data/Name_China_MSingle");
            item_China_WDouble = Load("res/Data/Name_China_WDouble");
            item_China_WSingle = Load("res/Data/Name_China_WSingle");
            item_China_Xing = Load("res/Data/Name_China_Xing");
            item_Englist = Load("res/Data/Name_English");
        }
        private string[] item_China_Xing;
        private string[] item_China_MDouble;
        private string[] item_China_WDouble;
        private string[] item_China_MSingle;
        private string[] item_China_WSingle;
        public void Dispose()
        {
            Clear();
        }
        /// <summary>
        /// Leaves strNames and rnd untouched; the next GetRandName reloads the name lists through
        /// Init.
        /// </summary>
        public void Clear()
        {
            item_Englist = null;
            item_China_Xing = null;
            item_China_MDouble = null;
            item_China_WDouble = null;
            item_China_MSingle = null;
            item_China_WSingle = null;
        }
    }
}
