// Stand-in for Unity's Physics (UnityEngine): ray casts against the enabled colliders of the scene (boxes, spheres).
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        // the nearest hit within maxDistance on a collider whose layer is in layerMask
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            Collider.s_All.RemoveAll(c => c.m_Destroyed);
            foreach (Collider c in Collider.s_All)
            {
                if (!c.enabled || !c.gameObject.ActiveInScene || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c.Intersect(ray);
                if (d < 0f || d > best) continue;
                best = d;
                found = true;
                hitInfo.m_Distance = d;
                hitInfo.m_Point = ray.origin + ray.direction * d;
                hitInfo.m_Collider = c;
            }
            return found;
        }
    }
}
