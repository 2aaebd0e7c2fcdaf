using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Atlases loaded by path while a view needs them (the battle icons), cached until the view
    /// clears them.
    /// </summary>
    public class DynamicAtlas : TSingleton<DynamicAtlas>
    {
        /// <summary>
        /// Told whether the battle view atlas could be loaded.
        /// </summary>
        public UnityAction<bool> DynamicAtlasCallback;

        private Dictionary<string, UIAtlas> mAtlasDict = new Dictionary<string, UIAtlas>();

        /// <summary>
        /// The atlas at a resource path, loaded on first use; null when there is none.
        /// </summary>
        public UIAtlas GetAtlas(string path)
        {
            UIAtlas atlas;
            if (mAtlasDict.TryGetValue(path, out atlas) && atlas != null)
            {
                return atlas;
            }

            GameObject prefab = FS.LoadUI(path);
            atlas = prefab != null ? prefab.GetComponent<UIAtlas>() : null;
            if (atlas == null)
            {
                Debug.LogError("DynamicAtlas: can not load atlas " + path);
                return null;
            }
            mAtlasDict[path] = atlas;
            return atlas;
        }

        /// <summary>
        /// Loads the battle icons atlas as the battle view opens and tells the listeners.
        /// </summary>
        public void InitBattleViewAtlas()
        {
            bool bSuccess = GetAtlas(UIDefine.BattleDynamicAtlas) != null;
            if (DynamicAtlasCallback != null)
            {
                DynamicAtlasCallback(bSuccess);
            }
        }

        public void ClearAllAtlas()
        {
            mAtlasDict.Clear();
        }
    }
}
