using UnityEngine;

/// <summary>
/// Inspector values of ChooseInscriptionPage, copied onto it in ChooseInscriptionPage.Awake when this component is present.
/// </summary>
public class XDataChooseInscriptionPage : MonoBehaviour
{
    public Transform InscriptionPagePopupList;
}
