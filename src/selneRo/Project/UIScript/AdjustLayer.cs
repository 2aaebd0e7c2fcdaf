using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Layer helper for effects put under UI: a camera draws an object only if its layer is in
    /// the camera's mask, so an effect takes the layer of the UI node it hangs from.
    /// </summary>
    public static class AdjustLayer
    {
        /// <summary>
        /// Sets the layer of the object and of every object below it.
        /// </summary>
        public static void SetLayerRecursively(GameObject go, int layer)
        {
            if (go == null)
                return;
            go.layer = layer;
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                SetLayerRecursively(t.GetChild(i).gameObject, layer);
            }
        }
    }
}
