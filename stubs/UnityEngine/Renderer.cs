// Stand-in for Unity's Renderer (UnityEngine): draws nothing; holds its materials and settings.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials;
        string m_SortingLayerName = "Default";
        int m_LightmapIndex = -1;
        Vector4 m_LightmapTilingOffset = new Vector4(1f, 1f, 0f, 0f);

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // the first material (a blank one is made on first use when the renderer has none)
        public Material material
        {
            // Returns the stored material itself; Unity instead gives the renderer its own copy on
            // first read.
            get { return materials[0]; }
            set
            {
                Material[] mats = materials;
                mats[0] = value;
                m_Materials = mats;
            }
        }

        /// <summary>
        /// Read-only here; Unity's materials can also be assigned.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[] { new Material(Shader.Find("Diffuse")) };
                return (Material[])m_Materials.Clone();
            }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        public int lightmapIndex
        {
            get { return m_LightmapIndex; }
            set { m_LightmapIndex = value; }
        }

        public Vector4 lightmapTilingOffset
        {
            get { return m_LightmapTilingOffset; }
            set { m_LightmapTilingOffset = value; }
        }
    }
}
