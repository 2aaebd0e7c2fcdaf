using UnityEngine;

namespace React
{
    /// <summary>
    /// A behaviour tree asset: the json of its Root (see JsonSerializer).
    /// </summary>
    public class Reactable : ScriptableObject
    {
        public string json = string.Empty;
    }
}
