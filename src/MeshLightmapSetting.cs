using UnityEngine;

/// <summary>
/// The lightmap a static model placed at this point takes (set in the scene).
/// </summary>
public class MeshLightmapSetting : MonoBehaviour
{
    public int lightmapIndex = -1;
    public Vector4 lightmapTilingOffset = new Vector4(1, 1, 0, 0);
}
