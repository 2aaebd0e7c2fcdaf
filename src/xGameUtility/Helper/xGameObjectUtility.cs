using UnityEngine;

namespace xGameUtility.Helper
{
    /// <summary>
    /// Game object helpers: finding and attaching children, layers, and distances between two
    /// round bodies (centre and radius), measured edge to edge.
    /// </summary>
    public static class xGameObjectUtility
    {
        /// <summary>
        /// The first transform named name under parent at any depth (parent itself included), or
        /// null.
        /// </summary>
        public static Transform FindTransform(Transform parent, string name)
        {
            if (parent == null)
            {
                return null;
            }
            if (parent.name == name)
            {
                return parent;
            }
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform found = FindTransform(parent.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void ChangeLayersRecursively(Transform trans, string layerName)
        {
            if (trans == null)
            {
                return;
            }
            trans.gameObject.layer = LayerMask.NameToLayer(layerName);
            for (int i = 0; i < trans.childCount; ++i)
            {
                ChangeLayersRecursively(trans.GetChild(i), layerName);
            }
        }

        /// <summary>
        /// A copy of prefab placed under parent with an identity local transform and the parent's
        /// layer.
        /// </summary>
        public static GameObject xGameAddChild(this GameObject parent, GameObject prefab)
        {
            if (prefab == null)
            {
                return null;
            }
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.name = prefab.name;
            xGameAddChildImp(parent, go);
            return go;
        }

        /// <summary>
        /// Puts the existing child under parent with an identity local transform and the parent's
        /// layer.
        /// </summary>
        public static void xGameAddChildImp(GameObject parent, GameObject child)
        {
            if (child == null)
            {
                return;
            }
            Transform t = child.transform;
            if (parent != null)
            {
                t.parent = parent.transform;
                child.layer = parent.layer;
            }
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }

        /// <summary>
        /// Half the larger ground extent of the colliders on go and its children; 0 without any.
        /// </summary>
        public static float GetBoundRaidus(GameObject go)
        {
            if (go == null)
            {
                return 0f;
            }
            Collider[] colliders = go.GetComponentsInChildren<Collider>();
            if (colliders.Length == 0)
            {
                return 0f;
            }
            Bounds bounds = colliders[0].bounds;
            for (int i = 1; i < colliders.Length; ++i)
            {
                bounds.Encapsulate(colliders[i].bounds.min);
                bounds.Encapsulate(colliders[i].bounds.max);
            }
            return Mathf.Max(bounds.extents.x, bounds.extents.z);
        }

        /// <summary>
        /// Distance between the two bodies' edges: centre distance less both radii (below 0 when
        /// they overlap).
        /// </summary>
        public static float DistanceWithBound(Vector3 src, float srcRadius, Vector3 dest, float destRadius)
        {
            return Vector3.Distance(src, dest) - srcRadius - destRadius;
        }

        public static bool DistanceInScopeWithBound(Vector3 src, float srcRadius, Vector3 dest, float destRadius, float scope)
        {
            return DistanceWithBound(src, srcRadius, dest, destRadius) <= scope;
        }

        /// <summary>
        /// As DistanceInScopeWithBound, on the ground plane (heights ignored).
        /// </summary>
        public static bool DistanceInScopeWithOutHigh(Vector3 src, float srcRadius, Vector3 dest, float destRadius, float scope)
        {
            src.y = 0f;
            dest.y = 0f;
            return DistanceWithBound(src, srcRadius, dest, destRadius) <= scope;
        }

        /// <summary>
        /// Edge distance of two upright cylinders (foot position, radius, height): the ground
        /// distance between the edges, combined with the vertical gap when their heights do not
        /// overlap.
        /// </summary>
        public static float Vector3To2DistanceWithBound(Vector3 src, float srcRadius, float srcHigh, Vector3 dest, float destRadius, float destHigh)
        {
            Vector2 src2 = new Vector2(src.x, src.z);
            Vector2 dest2 = new Vector2(dest.x, dest.z);
            float fGround = Vector2.Distance(src2, dest2) - srcRadius - destRadius;
            float fHigh = Mathf.Max(src.y, dest.y) - Mathf.Min(src.y + srcHigh, dest.y + destHigh);
            if (fHigh <= 0f)
            {
                return fGround;
            }
            fGround = Mathf.Max(fGround, 0f);
            return Mathf.Sqrt(fGround * fGround + fHigh * fHigh);
        }
    }
}
