// Stand-in for Unity's Material (UnityEngine): a shader and named colour/float/texture-transform properties, held as data.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Shader m_Shader;
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector2> m_Vectors = new Dictionary<string, Vector2>();

        internal Material() { }

        public Material(Shader shader)
        {
            m_Shader = shader;
            m_Name = shader != null ? shader.name : "";
        }

        // a copy of another material
        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_Name = source.m_Name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Vectors = new Dictionary<string, Vector2>(source.m_Vectors);
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        // the main colour (_Color)
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

        public void SetTextureScale(string propertyName, Vector2 scale) { m_Vectors[propertyName + "_ST.scale"] = scale; }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Vectors[propertyName + "_ST.offset"] = offset; }
    }
}
