/*
 * Holds a hotspot's index, player counts and a raw name, which is matched against a caller's name
 * after cutting off the fixed prefix length.
 */
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class HotspotInfo
    {
        public int index;
        public string name = string.Empty;
        public int nMaxPlayers;
        public int nPlayers;

        static private string nickPrefix = "zz_zy";

        public string getHotName()
        {
            // Only the length is checked, not the prefix text, and a name no longer than the
            // prefix gives empty.
            if (name.Length <= nickPrefix.Length)
                return string.Empty;

            return name.Substring(nickPrefix.Length);
        }

        public bool match(string other)
        {
            return getHotName() == other;
        }
    }
}
