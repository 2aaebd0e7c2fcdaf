using System;
using System.Collections.Generic;
using System.Reflection;

namespace React {

	/// <summary>
	/// The ReactNodeAttribute decorates a node as a valid node we can search for in the assemblies.
	/// This is essential for adding new nodes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ReactNodeAttribute : System.Attribute {

		public ReactNodeAttribute() {
		}


        /// <summary>
        /// Finds All Node Types that are deriving from Node and can be constructed.
        /// </summary>
        /// <returns></returns>
        public static Type[] GetTypes()
        {
            // Membership is decided by the attribute alone, across every type in every assembly
            // loaded at call time; types loaded later are not found.
            List<Type> nodeTypes = new List<Type>();

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly assembly in assemblies) {

                Type[] types = assembly.GetTypes();

                foreach (Type type in types) {

                    // inherit = true, so subclasses of a marked class are returned even without
                    // their own attribute.
                    object[] customAttributes = type.GetCustomAttributes(typeof(ReactNodeAttribute), true);

                    if (customAttributes!=null && customAttributes.Length>0) {
	                        nodeTypes.Add(type);
                    }
                }

            }
                
            return nodeTypes.ToArray();
        }
    }
}
