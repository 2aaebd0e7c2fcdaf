using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;

/// <summary>
/// Receiver of the floating-text messages on a HUD text view (damage, gold, debuff texts):
/// OnGameDelegateHUDTarget gives the character transform the texts stand over, and
/// OnGameDelegateHUDText shows one entry through the view's HUDText.
/// </summary>
public class HUDTextDelegate : MonoBehaviour
{
    private HUDText m_hudText;
    private Transform m_target;

    void Awake()
    {
        m_hudText = GetComponent<HUDText>();
    }

    void OnGameDelegateHUDTarget(Transform target)
    {
        m_target = target;
    }

    void OnGameDelegateHUDText(GlobalDefine.STGameDelegateHUDTextAddParam param)
    {
        if (m_hudText != null)
        {
            m_hudText.Add(param.obj, param.c, param.stayDuration);
        }
    }

    void LateUpdate()
    {
        if (m_target != null)
        {
            transform.position = m_target.position;
        }
    }
}
