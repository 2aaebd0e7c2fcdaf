using UnityEngine;

/// <summary>
/// Inspector values of GameLogicMain, copied onto it in GameLogicMain.OnStartAwake when this component is present.
/// </summary>
public class XDataGameLogicMain : MonoBehaviour
{
    public string LevelReact;
    public string LevelViewUI;
}
