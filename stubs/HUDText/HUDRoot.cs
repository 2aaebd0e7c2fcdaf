// Stand-in for NGUI HUD Text's HUDRoot: marks the UI object under which HUD texts are placed.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
    /// <summary>The object of the live HUDRoot, or null.</summary>
    public static GameObject go;

    void Awake()
    {
        go = gameObject;
    }

    void OnDestroy()
    {
        if (go == gameObject)
        {
            go = null;
        }
    }
}
