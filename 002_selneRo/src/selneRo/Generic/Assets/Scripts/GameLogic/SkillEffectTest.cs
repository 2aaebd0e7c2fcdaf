using UnityEngine;

using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Level;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Animation;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Manager;
using selneRo.Project.Assets.Scripts.Assets.UI;
using PlayerUIManager;
using selneRo.Project.Assets.Scripts.LevelScript.Buff;
using GameStateManager;
using PlayerSystem;
using xGame.Parsers;
using selneRo.Project.Assets.Scripts.GameLogic.UI;
using selneRo.Project.Assets.Scripts.PlayerSystem;
using LevelManager;
using strSprites = selneRo.Project.Assets.Scripts.GameLogic.ATLSprites;
using xGame.Network.Client;
using xGame.DataAccessService;
using xGame.Paladin.StaticData;
using selneRo.DataManager.Item;
using xGame.Util;
using xGame.ServerConfig;
using selneRo.Generic.Assets.Scripts.Login;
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

            if (Input.GetKeyDown(KeyCode.Tab))
            {
                PlayerUIManager.UIManager.Instance.GetPanel<GMPanel>("UIPrefab/GMPanel").Show();
            }
        }
        void OnGUI()
        {
            if (GUILayout.Button("Press Me", GUILayout.Width(120), GUILayout.Height(60)))
            {
                PlayerUIManager.UIManager.Instance.GetPanel<GMPanel>("UIPrefab/GMPanel").Show();
            }
        }
    }
}
