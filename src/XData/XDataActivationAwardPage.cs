using UnityEngine;

/// <summary>
/// Inspector values of ActivationAwardPage, copied onto it in ActivationAwardPage.Awake when this component is present.
/// </summary>
public class XDataActivationAwardPage : MonoBehaviour
{
    public GameObject objInputPage;
    public GameObject objShowResultPage;
    public UIInput codeInput;
    public UILabel lbGiftTitle;
    public Transform itemRoot;
    public GameObject objConfirmButton;
}
