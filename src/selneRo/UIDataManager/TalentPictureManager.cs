/*
 * Returns talent icon textures by talent id. Each icon name comes from the talent table, the
 * texture is loaded synchronously from the talent icon folder, and it is cached on the shared
 * instance until Dispose empties the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.DataManager.Talent;
using xGameUtility;

namespace selneRo.UIDataManager
{
    public class TalentPictureManager : IDisposable
    {
        private static TalentPictureManager _instance;
        private Dictionary<int, Texture2D> mTalentIconDic = new Dictionary<int, Texture2D>();

        public static TalentPictureManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TalentPictureManager();
                }
                return _instance;
            }
        }
        /// <param name="talentId">天赋id</param>
        /// <returns></returns>
        public Texture2D GetTalentIconPicture(int talentId)
        {
            // 先从本地缓存取
            if (mTalentIconDic.ContainsKey(talentId))
            {
                return mTalentIconDic[talentId];
            }
            // 先去找静态表
            TalentData talentIconData = TSingleton<TalentDataManager>.GetInstance().GetDataByTalentID(talentId);

            // Stays null when the talent is not in the table, so unknown and unloadable talents
            // both return null.
            Texture2D tex2d = null;
            if (talentIconData != null)
            {
                // For example, icon "t3" loads "res/Image/TalentIcon/t3".
                string path = string.Format("res/Image/TalentIcon/{0}", talentIconData.Icon);
                tex2d = (Texture2D)FS.Load(path, typeof(Texture2D));
            }
            // Uses Unity's object truth test, which is false for null and for destroyed textures.
            // Only a live texture is cached, so failures are retried on the next call.
            if(tex2d)
            {
                mTalentIconDic.Add(talentId, tex2d);
                return tex2d;
            }
            return null;
        }

        /// <summary>
        /// Empties the cache only. The instance stays available afterward.
        /// </summary>
        public void Dispose()
        {
            mTalentIconDic.Clear();
        }

    }
}
