using UnityEngine;

namespace xGameUtility
{
    /// <summary>
    /// Effect resources of hero skins: a skin's own version of an effect is the resource
    /// &lt;path&gt;_&lt;skin id&gt;; an effect the skin has no version of keeps its common path.
    /// </summary>
    public class SkinEffectResManager : TSingleton<SkinEffectResManager>
    {
        public string GetSkinEffectPath(string strPath, int iSkinID)
        {
            string strSkinPath = strPath + "_" + iSkinID;
            if (Resources.Load(strSkinPath, typeof(GameObject)) != null)
            {
                return strSkinPath;
            }
            return strPath;
        }
    }
}
