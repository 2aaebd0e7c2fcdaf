/*
 * Draws one immediate-mode GUI button. Pressing it sends the command string "$addgold 100000" to
 * the server through NetManager with code 99.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.RemoteScript;

class GameHallTestHelper : MonoBehaviour
{
    public int RaiserID = 0;
    public int TargetID = 0;
    public int Value = 0;
    public string ReceiverName = string.Empty;
    public string Title = string.Empty;
    public string Msg = string.Empty;
    public int Item1ID = 0;
    public int Item1Count = 0;
    public int Item2ID = 0;
    public int Item2Count = 0;
    public int Item3ID = 0;
    public int Item3Count = 0;

    void OnGUI()
    {
        // OnGUI can run several times per frame, but GUILayout.Button returns true only on the
        // event that completes the click, so one click sends one request.
        if (GUILayout.Button("加金币100000"))
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(99, "$addgold 100000");
        }
    }
}
