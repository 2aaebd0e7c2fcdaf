using UnityEngine;

/// <summary>
/// Inspector values of InscriptionPageItem_UI, copied onto it in InscriptionPageItem_UI.Awake when this component is present.
/// </summary>
public class XDataInscriptionPageItem_UI : MonoBehaviour
{
    public UILabel Name;
    public GameObject IsChoosed;
}
