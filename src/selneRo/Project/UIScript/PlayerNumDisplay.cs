/*
 * Shows the one root matching the current combat's player-number mode (1v1, 2v2 or 3v3) each time
 * the object is enabled, and hides the other two. Any other mode hides all three. Awake, which
 * runs before the first OnEnable, may replace the roots with those on an XDataPlayerNumDisplay on
 * the same object.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class PlayerNumDisplay : MonoBehaviour
    {
        public GameObject obj1v1Root = null;
        public GameObject obj2v2Root = null;
        public GameObject obj3v3Root = null;

        void Awake()
        {
            XDataPlayerNumDisplay dataScript = this.GetComponent<XDataPlayerNumDisplay>();
            if (null != dataScript)
            {
                this.enabled = dataScript.enabled;
                obj1v1Root = dataScript.obj1v1Root;
                obj2v2Root = dataScript.obj2v2Root;
                obj3v3Root = dataScript.obj3v3Root;
            }
        }

        void OnEnable()
        {
            // The mode is read only on enable, so a later change shows only after the object is
            // disabled and enabled again.
            bool bIs1v1 = TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.Mode_1V1;
            bool bIs2v2 = TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.Mode_2V2;
            bool bIs3v3 = TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.Mode_3V3;

            obj1v1Root.SetActive(bIs1v1);
            obj2v2Root.SetActive(bIs2v2);
            obj3v3Root.SetActive(bIs3v3);
        }
    }
}
