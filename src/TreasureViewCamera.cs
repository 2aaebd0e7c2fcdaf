using UnityEngine;

/// <summary>
/// The camera that shows the treasure models of the hall. It is made once by Create, kept across
/// levels, and off until a view turns it on.
/// </summary>
public class TreasureViewCamera : MonoBehaviour
{
    private static TreasureViewCamera s_instance;

    public static void Create()
    {
        if (s_instance != null)
            return;
        GameObject obj = new GameObject("TreasureViewCamera");
        DontDestroyOnLoad(obj);
        s_instance = obj.AddComponent<TreasureViewCamera>();
        obj.AddComponent<Camera>().enabled = false;
    }

    private void OnDestroy()
    {
        if (s_instance == this)
            s_instance = null;
    }
}
