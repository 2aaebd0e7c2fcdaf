using UnityEngine;

/// <summary>
/// Inspector values of TutorialViewManager, copied onto it in TutorialViewManager.Awake when this component is present.
/// </summary>
public class XDataTutorialViewManager : MonoBehaviour
{
    public UILabel battleGold;
}
