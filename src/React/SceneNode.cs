using UnityEngine;

namespace React {
    /// <summary>
    /// A ScenesNode represents a node redirecting to another tree, indicating
    /// a new cross-scene situation.
    /// </summary>
    /// <remarks>
    /// It does not derive from a certain LeafType and is not meant to be a generic node type.
    /// It relies on a real node, that is perhaps spawned to pretend a real node. If it is not running,
    /// it would return 'Failure'.
    /// </remarks>
    public class SceneNode : LeafNode {
    
        /// <summary>
        /// This type adds no behaviour of its own; everything comes from LeafNode.
        /// </summary>
        public SceneNode() {
            
        }


    }

}
