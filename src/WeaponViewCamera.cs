using UnityEngine;

/// <summary>
/// The camera that shows the weapon models of the weapon views. It is made once by Create and
/// kept across levels; SetViewParam gives it a view: it stands at the view's camera anchor and
/// shows while the view's two areas and anchor exist.
/// </summary>
public class WeaponViewCamera : MonoBehaviour
{
    public static WeaponViewCamera Instance { get; private set; }

    private Camera m_camera;
    private Transform m_itemArea;
    private Transform m_storeArea;
    private Transform m_cameraView;

    public static void Create()
    {
        if (Instance != null)
            return;
        GameObject obj = new GameObject("WeaponViewCamera");
        DontDestroyOnLoad(obj);
        Instance = obj.AddComponent<WeaponViewCamera>();
        Instance.m_camera = obj.AddComponent<Camera>();
        Instance.m_camera.enabled = false;
    }

    public void SetViewParam(Transform itemArea, Transform storeArea, Transform cameraView)
    {
        m_itemArea = itemArea;
        m_storeArea = storeArea;
        m_cameraView = cameraView;
        LateUpdate();
    }

    private void LateUpdate()
    {
        bool bShow = m_itemArea != null && m_storeArea != null && m_cameraView != null;
        if (bShow)
        {
            transform.position = m_cameraView.position;
            transform.rotation = m_cameraView.rotation;
        }
        if (m_camera != null && m_camera.enabled != bShow)
            m_camera.enabled = bShow;
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
