using UnityEngine;

/// <summary>
/// Inspector values of InscriptionPageAttrTotal, copied onto it in InscriptionPageAttrTotal.Awake when this component is present.
/// </summary>
public class XDataInscriptionPageAttrTotal : MonoBehaviour
{
    public UILabel[] UIContents;
}
