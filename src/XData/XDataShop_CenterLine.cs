using UnityEngine;

/// <summary>
/// Inspector values of Shop_CenterLine, copied onto it in Shop_CenterLine.Awake when this component is present.
/// </summary>
public class XDataShop_CenterLine : MonoBehaviour
{
    public Transform needCenteredTrans;
}
