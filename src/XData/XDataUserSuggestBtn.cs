using UnityEngine;

/// <summary>
/// Inspector values of UserSuggestBtn, copied onto it in UserSuggestBtn.Awake when this component is present.
/// </summary>
public class XDataUserSuggestBtn : MonoBehaviour
{
    public GameObject objRedPoint;
}
