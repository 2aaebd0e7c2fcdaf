/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class MailItem1 : MonoBehaviour
    {
    }
}
