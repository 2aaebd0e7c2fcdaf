/*
 * Start prepares shop combination data once. After that, Update polls the keyboard each frame and
 * OnGUI draws a button on each GUI pass, and both routes fetch the same GM panel prefab through
 * the UI manager and show it.
 */
using UnityEngine;

using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using PlayerUIManager;
using selneRo.DataManager.Item;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.GameLogic
{
    /// <summary>
    /// Debug hook: Tab or the on-screen button opens the GM panel.
    /// </summary>
    public class SkillEffectTest : MonoBehaviour
    {

        /// <summary>
        /// 记录键盘输入了几个数字
        /// </summary>
        private int key = 1;

        void Start()
        {
            // Initialises shop combination data before the GM panel can be opened.
            TSingleton<ShopItemCombinationDataMgr>.GetInstance().Init();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.None))
            {
                return;
            }

            // GetKeyDown is true only on the frame the key goes down, so holding Tab calls Show
            // once per press, not every frame.
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                PlayerUIManager.UIManager.Instance.GetPanel<GMPanel>("UIPrefab/GMPanel").Show();
            }
        }
        void OnGUI()
        {
            // GUILayout.Button returns true only for the GUI pass that handles the click, so each
            // click shows the panel once.
            if (GUILayout.Button("Press Me", GUILayout.Width(120), GUILayout.Height(60)))
            {
                PlayerUIManager.UIManager.Instance.GetPanel<GMPanel>("UIPrefab/GMPanel").Show();
            }
        }
    }
}
