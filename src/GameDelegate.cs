/*
 * When an entity's visibility changes, shows or hides its HP bar and turns its simple shadow on or
 * off to match, using component references found once in Start.
 */
using UnityEngine;

public class GameDelegate : MonoBehaviour {

    private HPPanel m_hpBar;
    private FS_ShadowSimple m_shadow;
	// Use this for initialization
	void Start () {
        // The component disables itself right away. OnPlayerVisibleChanged still works from the
        // cached references whether or not the component is enabled.
        enabled = false;
        m_hpBar = gameObject.GetComponentInChildren<HPPanel>();
        m_shadow = gameObject.GetComponent<FS_ShadowSimple>();
	}
	
    void OnPlayerVisibleChanged(bool bShow)
    {
        if (bShow)
        {
            if (m_hpBar != null)
                m_hpBar.Show();
            if (m_shadow != null && m_shadow.enabled == false)
                m_shadow.enabled = true;
        }
        else
        {
            if (m_hpBar != null)
                m_hpBar.Hide();
            if (m_shadow != null && m_shadow.enabled == true)
                m_shadow.enabled = false;
        }
    }
}
