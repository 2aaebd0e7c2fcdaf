using UnityEngine;
using selneRo.GameLogic.GameHallLogic.SelectHero;

/// <summary>
/// Inspector values of PlayerSelectInfo, copied onto it in PlayerSelectInfo.Awake when this component is present.
/// </summary>
public class XDataPlayerSelectInfo : MonoBehaviour
{
    public TeamType teamType;
    public int seatPosition;
    public UITexture heroIcon;
    public GameObject objConfirmState;
}
