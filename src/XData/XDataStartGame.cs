using UnityEngine;

/// <summary>
/// Inspector values of StartGame, copied onto it in StartGame.Awake when this component is present.
/// </summary>
public class XDataStartGame : MonoBehaviour
{
    public string level;
}
