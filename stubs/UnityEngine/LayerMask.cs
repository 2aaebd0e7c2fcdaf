// Stand-in for Unity's LayerMask (UnityEngine): a bit mask of layers, and the project's layer names by number.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        // the layer table: Unity's built-in layers, then the layers the code names
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Ground", "Terrain", "Walk", "Walk_1", "Walk_2", "Hero_1", "Hero_2", "Building_1",
            "Building_2", "Solider_1", "Solider_2", "Solider_3", "Particle", "UI_Particle", "NGUI", "Ignore_Physics",
            "End", "", "", "", "", "", "", ""
        };

        int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        // the layer number of a name, -1 when no layer has it
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
