using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace AbMgr
{
    /// <summary>
    /// Loads the game's asset bundles. A bundle is the folder of that name in the Resources tree
    /// (e.g. "Skin/S_2" is Assets/Resources/Skin/S_2), so it holds the same files Resources does;
    /// the data bundle is the Resources folder itself. Loaded bundles are cached by name, and
    /// every callback runs before the call returns.
    /// </summary>
    public class AbResMgr
    {
        private static AbResMgr s_instance;
        private static readonly Dictionary<string, AssetBundle> s_dicCacheAb = new Dictionary<string, AssetBundle>();

        public AbResLoadTask m_BattlePreLoadTask = new AbResLoadTask();
        public AbResLoadTask m_BattleHelperTask = new AbResLoadTask();

        private readonly Dictionary<string, bool> m_dicSceneAllowActivation = new Dictionary<string, bool>();
        private AssetBundle m_dataAb;
        private DateTime m_dataTime;
        private bool m_bConfigUpdated;

        public static AbResMgr Instance()
        {
            if (s_instance == null)
            {
                s_instance = new AbResMgr();
            }
            return s_instance;
        }

        /// <summary>
        /// The data bundle (configs and scripts) after LoadDataResAb; null before.
        /// </summary>
        internal AssetBundle DataAb
        {
            get { return m_dataAb; }
        }

        /// <summary>
        /// Loads the data bundle, or loads it again when bReload, and calls back with its name.
        /// Whether its files changed since the previous load is kept for isConfigUpdated.
        /// </summary>
        public void LoadDataResAb(UnityAction<string> onComplete, bool bReload)
        {
            if (m_dataAb == null || bReload)
            {
                string strFolder = _ResourcesFolder();
                DateTime time = _LastWriteTime(strFolder);
                m_bConfigUpdated = m_dataAb != null && time != m_dataTime;
                if (m_dataAb != null)
                {
                    m_dataAb.Unload(false);
                }
                m_dataAb = AssetBundle.LoadFromFile(strFolder);
                m_dataTime = time;
            }
            if (onComplete != null)
            {
                onComplete(m_dataAb != null ? m_dataAb.name : string.Empty);
            }
        }

        /// <summary>
        /// True when the last reload of the data bundle found changed files.
        /// </summary>
        public bool isConfigUpdated()
        {
            return m_bConfigUpdated;
        }

        /// <summary>
        /// The bundle of that name, from the cache or loaded now; null when there is none.
        /// </summary>
        public void LoadCacheAb(string strAbName, UnityAction<AssetBundle> onLoaded)
        {
            AssetBundle ab;
            if (!s_dicCacheAb.TryGetValue(strAbName, out ab))
            {
                ab = AssetBundle.LoadFromFile(Path.Combine(_ResourcesFolder(), strAbName));
                if (ab != null)
                {
                    s_dicCacheAb.Add(strAbName, ab);
                }
            }
            if (onLoaded != null)
            {
                onLoaded(ab);
            }
        }

        public void LoadTextureAsync(string strPath, UnityAction<Texture2D> onLoaded)
        {
            Texture2D tex = Resources.Load(strPath, typeof(Texture2D)) as Texture2D;
            if (onLoaded != null)
            {
                onLoaded(tex);
            }
        }

        /// <summary>
        /// Scenes are not packed in bundles here: the level is ready at once, and whether it may
        /// activate when loaded is kept for GetSceneAllowActivation.
        /// </summary>
        public void LoadSceneAb(string strLevel, UnityAction<string> onReady, bool bAllowActivation)
        {
            m_dicSceneAllowActivation[strLevel] = bAllowActivation;
            if (onReady != null)
            {
                onReady(strLevel);
            }
        }

        public bool GetSceneAllowActivation(string strLevel)
        {
            bool bAllow;
            if (m_dicSceneAllowActivation.TryGetValue(strLevel, out bAllow))
            {
                return bAllow;
            }
            return true;
        }

        public void UnLoadScene(string strLevel)
        {
            m_dicSceneAllowActivation.Remove(strLevel);
        }

        public void StopTask(AbResLoadTask task)
        {
            if (task != null)
            {
                task.Stop();
            }
        }

        /// <summary>
        /// Stops both battle tasks; with bUnload the cached bundles are let go as well.
        /// </summary>
        public void ClearResLoadTask(bool bUnload)
        {
            m_BattlePreLoadTask.Stop();
            m_BattleHelperTask.Stop();
            if (bUnload)
            {
                CacheLoadingDic_Clear();
            }
        }

        /// <summary>
        /// Drops every cached bundle and loads the data bundle again.
        /// </summary>
        public void ClearCache(UnityAction<string> onComplete)
        {
            CacheLoadingDic_Clear();
            LoadDataResAb(onComplete, true);
        }

        /// <summary>
        /// Unloads and forgets the cached bundles.
        /// </summary>
        public static void CacheLoadingDic_Clear()
        {
            foreach (AssetBundle ab in s_dicCacheAb.Values)
            {
                ab.Unload(false);
            }
            s_dicCacheAb.Clear();
        }

        private static string _ResourcesFolder()
        {
            return Path.Combine(Application.dataPath, "Resources");
        }

        private static DateTime _LastWriteTime(string strFolder)
        {
            DateTime latest = DateTime.MinValue;
            if (!Directory.Exists(strFolder))
            {
                return latest;
            }
            foreach (string file in Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories))
            {
                DateTime time = File.GetLastWriteTimeUtc(file);
                if (time > latest)
                {
                    latest = time;
                }
            }
            return latest;
        }
    }
}
