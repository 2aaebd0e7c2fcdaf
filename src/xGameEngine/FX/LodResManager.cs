using UnityEngine;
using selneRo.GameLogic.Setter;
using xGameUtility;

namespace xGameEngine.FX
{
    /// <summary>
    /// Picks the detail variant of a resource for a quality: "_L" for the simplest level and "_M"
    /// for the medium one, when such a resource exists; otherwise the resource itself.
    /// </summary>
    public class LodResManager : TSingleton<LodResManager>
    {
        public string GetLodPath(string path, EffectQuality quality)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            string suffix = null;
            if (quality == EffectQuality.SIMPLE)
            {
                suffix = "_L";
            }
            else if (quality == EffectQuality.Medium)
            {
                suffix = "_M";
            }
            if (suffix != null && Resources.Load(path + suffix) != null)
            {
                return path + suffix;
            }
            return path;
        }
    }
}
