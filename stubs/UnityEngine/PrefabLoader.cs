// Part of the Unity engine stand-in (UnityEngine): reads a view (prefab) file into a template GameObject tree.
//
// A view is the XML file Assets/Resources/<path>.prefab (or a file of an AssetBundle folder):
//   <GameObject name="LoginPanel" active="true" tag="Untagged" layer="UI">     the root object
//     <Transform localPosition="0,0,0" localEulerAngles="0,90,0" localScale="1,1,1"/>   optional, the object's transform
//     <LoginPanel m_title="Title" speed="2.5" mode="Fast" />                    a component of the object
//     <GameObject name="Title"> ... </GameObject>                              a child object (same rules, any depth)
//   </GameObject>
// - GameObject attributes: name; active (true/false, default true); tag (default Untagged); layer (a number or a
//   layer name of LayerMask).
// - Any element other than GameObject and Transform is a component: the element name is the component class's simple
//   name, found across the loaded assemblies (a full name "Namespace.Class" may be given where the simple one is
//   ambiguous). It is added as AddComponent does, but the tree is a template: no Awake/OnEnable/Start runs on it;
//   they run on the copies that Instantiate makes (when the copy is active).
// - A component's attributes set its members by name: a public or [SerializeField] field, or a property with a public
//   setter (on engine components any field or property). So that Instantiate carries a value into the copies, name
//   a serialized field (public or [SerializeField]); a property's value is carried only by its serialized backing field.
//   The text is converted by the member's type:
//     string as is; numbers (invariant culture); bool true/false/1/0; enum by name or number ("A|B" for flags);
//     Vector2/Vector3/Vector4/Quaternion/Rect "x,y[,z[,w]]"; Color "r,g,b[,a]" (0..1); Color32 "r,g,b[,a]" (0..255);
//     GameObject / Transform / a Component type: a slash path from the root ("." = the root, "Panel/Title" = a
//       descendant; a Component member gets that type's component on the object at the path; "" = null);
//     other engine assets (Texture2D, Material, Shader, AnimationClip, TextAsset ...): a Resources path;
//     arrays and List<T>: items of the above separated by ';'.
//   A child element of a component, named after a member, holds a value as in a data asset (see ScriptableLoader),
//   such as a list of plain objects: <BasicAnimationController><m_listKeys><AnimationKeyInfo .../></m_listKeys></...>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Load(string file)
        {
            XElement rootElement = XDocument.Load(file).Root;
            if (rootElement == null || rootElement.Name.LocalName != "GameObject")
            {
                Debug.LogError("View " + file + ": the root element must be <GameObject>");
                return null;
            }
            GameObject root = new GameObject(Attr(rootElement, "name") ?? "GameObject");
            root.m_IsAsset = true;
            Scene.RemoveRoot(root);
            List<KeyValuePair<Component, XElement>> components = new List<KeyValuePair<Component, XElement>>();
            Build(root, rootElement, components, file);
            foreach (KeyValuePair<Component, XElement> c in components)
            {
                foreach (XAttribute a in c.Value.Attributes()) SetMember(c.Key, a.Name.LocalName, a.Value, root, file);
                foreach (XElement m in c.Value.Elements()) ScriptableLoader.SetElement(c.Key, m, file);
            }
            return root;
        }

        static void Build(GameObject go, XElement element, List<KeyValuePair<Component, XElement>> components, string file)
        {
            string active = Attr(element, "active"), tag = Attr(element, "tag"), layer = Attr(element, "layer");
            if (active != null) go.m_ActiveSelf = (bool)TextValue.Parse(active, typeof(bool), null);
            if (tag != null) go.tag = tag;
            if (layer != null)
            {
                int n;
                go.layer = int.TryParse(layer, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : LayerMask.NameToLayer(layer);
            }
            foreach (XElement child in element.Elements())
            {
                string kind = child.Name.LocalName;
                if (kind == "GameObject")
                {
                    GameObject c = new GameObject(Attr(child, "name") ?? "GameObject");
                    c.transform.SetParent(go.transform, false);
                    Build(c, child, components, file);
                }
                else if (kind == "Transform")
                {
                    foreach (XAttribute a in child.Attributes()) SetMember(go.transform, a.Name.LocalName, a.Value, go, file);
                }
                else
                {
                    Type type = TypeFinder.Find(kind);
                    if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                    {
                        Debug.LogError("View " + file + ": no component class named " + kind);
                        continue;
                    }
                    components.Add(new KeyValuePair<Component, XElement>(go.AddComponent(type), child));
                }
            }
        }

        static string Attr(XElement e, string name)
        {
            XAttribute a = e.Attribute(name);
            return a != null ? a.Value : null;
        }

        // sets the field or property of that name from the text
        static void SetMember(object target, string name, string text, GameObject root, string file)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                FieldInfo f = t.GetField(name, Members);
                PropertyInfo p = f == null ? t.GetProperty(name, Members) : null;
                if (f != null && !f.IsInitOnly && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                {
                    Assign(() => f.SetValue(target, TextValue.Parse(text, f.FieldType, root)), name, file);
                    return;
                }
                if (p != null && p.CanWrite && (engine || (p.SetMethod != null && p.SetMethod.IsPublic)))
                {
                    Assign(() => p.SetValue(target, TextValue.Parse(text, p.PropertyType, root)), name, file);
                    return;
                }
            }
            Debug.LogWarning("View " + file + ": " + target.GetType().Name + " has no settable member " + name);
        }

        static void Assign(Action set, string name, string file)
        {
            try
            {
                set();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError("View " + file + ": " + name + ": " + inner.Message);
            }
        }
    }
}
