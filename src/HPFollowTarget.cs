using UnityEngine;

/// <summary>
/// Keeps a head-up bar over a bone of its unit: each frame the target's place on screen is put
/// into the UI camera's space.
/// </summary>
public class HPFollowTarget : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target == null || Camera.main == null || UICamera.currentCamera == null)
        {
            return;
        }
        Vector3 screenPos = Camera.main.WorldToScreenPoint(target.position);
        Vector3 uiPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
        uiPos.z = transform.position.z;
        transform.position = uiPos;
    }
}
