/*
 * Test harness for a BasicAnimationController on the same object. Start registers _OnEvent for the
 * key events of clips attack1_1 and attack1_2 and enables the FX and audio singletons. The OnGUI
 * buttons play those clips, and each key event logs its KeyType. Update ticks the FX controller
 * and a local controller manager, which OnDestroy disposes.
 */
using UnityEngine;
using xGameData.Animation;
using xGameEngine.GameObjectController.AnimationController;
using xGameUtility.Helper;
using xGameUtility;
using xGameEngine.FX;
using xGameEngine.Audio;

namespace selneRo.Tester.Assets.Scripts.Test
{
    public class KeyEventTester : MonoBehaviour
    {
        BasicAnimationController m_animController;
        TControllerManager<GameObject> m_controllerMgr = new TControllerManager<GameObject>();

        void Start()
        {
            m_animController = this.gameObject.GetComponent<BasicAnimationController>();
            if (null == m_animController)
            {
                // Without the controller the component disables itself, so Update and OnGUI stop
                // and the buttons never call Play on a null reference.
                this.enabled = false;
                return;
            }
            m_animController.RegisterKeyEvent("attack1_1", _OnEvent);
            m_animController.RegisterKeyEvent("attack1_2", _OnEvent);

            _AddDummy();

            TSingleton<FXController>.GetInstance().Enable = true;
            TSingleton<AudioController>.GetInstance().enabled = true;
        }

        void _AddDummy()
        {
        }

        void OnDestroy()
        {
            m_controllerMgr.Dispose(true);
        }

        void Update()
        {
            TSingleton<FXController>.GetInstance().Update(Time.deltaTime);
            m_controllerMgr.Update(Time.deltaTime);
        }

        void OnGUI()
        {
            if (GUILayout.Button("attack_1_1"))
            {
                m_animController.Play("attack1_1");
            }
            if (GUILayout.Button("attack1_2"))
            {
                m_animController.Play("attack1_2");
            }
        }

        void _OnEvent(AnimationKeyInfo keyInfo)
        {
            Debug.Log(keyInfo.KeyType);
        }


    }
}
