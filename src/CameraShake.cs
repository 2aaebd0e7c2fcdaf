using UnityEngine;

/// <summary>
/// Shakes the camera it is on: DoShake swings the local position along shakeAmount (and the
/// local rotation by rotationAmount degrees) by up to distance, speed swings a second, fading out
/// over half a second. The swing is added on top of wherever the camera is moved meanwhile.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private const float SHAKE_TIME = 0.5f;

    public Vector3 shakeAmount = new Vector3(0, 1, 0);
    public Vector3 rotationAmount = Vector3.zero;
    public float speed = 60;
    public float distance;

    private float m_fShakeTime = -1f;
    private Vector3 m_lastOffset = Vector3.zero;
    private bool m_bRotated;
    private Quaternion m_baseRotation = Quaternion.identity;
    private Quaternion m_shakenRotation = Quaternion.identity;

    public void DoShake()
    {
        m_fShakeTime = 0f;
    }

    private void LateUpdate()
    {
        // The swing of the last frame comes off first, so only this frame's swing stays.
        transform.localPosition -= m_lastOffset;
        if (m_bRotated && transform.localRotation == m_shakenRotation)
            transform.localRotation = m_baseRotation;
        m_lastOffset = Vector3.zero;
        m_bRotated = false;

        if (m_fShakeTime < 0f)
            return;
        m_fShakeTime += Time.deltaTime;
        if (m_fShakeTime >= SHAKE_TIME)
        {
            m_fShakeTime = -1f;
            return;
        }
        float swing = Mathf.Sin(m_fShakeTime * speed) * distance * (1f - m_fShakeTime / SHAKE_TIME);
        m_lastOffset = shakeAmount * swing;
        transform.localPosition += m_lastOffset;
        m_baseRotation = transform.localRotation;
        transform.localRotation = m_baseRotation * Quaternion.Euler(rotationAmount * swing);
        m_shakenRotation = transform.localRotation;
        m_bRotated = true;
    }
}
