using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Keeps a skill range effect turned as the hero's skill transform is while its position
    /// follows the hero.
    /// </summary>
    public class RotationFreezePos : MonoBehaviour
    {
        public Quaternion m_rotation = Quaternion.identity;

        void LateUpdate()
        {
            transform.rotation = m_rotation;
        }
    }
}
