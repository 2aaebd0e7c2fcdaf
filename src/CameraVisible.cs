/*
 * Mirrors Unity's renderer visibility callbacks onto a character. When this object's renderer
 * enters or leaves camera view, it sets the character's CVisible flag. If simple shadow was
 * enabled through Init, it also sends SetCVisible to the character's GameObject. Both callbacks do
 * nothing until Init has supplied a context.
 */
using UnityEngine;

public class CameraVisible : MonoBehaviour
{
    xGameEngine.Charactor.Charactor m_context;
    bool m_enableSimpleShadow = true;

    public void Init(xGameEngine.Charactor.Charactor context, bool b)
    {
        m_context = context;
        m_enableSimpleShadow = b;
    }

    void OnBecameVisible()
    {
        if (null != m_context)
        {
            m_context.CVisible = true;

            if (null != m_context.gameObject && m_enableSimpleShadow)
            {
                m_context.gameObject.SendMessage("SetCVisible", true, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void OnBecameInvisible()
    {
        if (null != m_context)
        {
            m_context.CVisible = false;

            if (null != m_context.gameObject && m_enableSimpleShadow)
            {
                m_context.gameObject.SendMessage("SetCVisible", false, SendMessageOptions.DontRequireReceiver);
            }
            
        }
    }
}
