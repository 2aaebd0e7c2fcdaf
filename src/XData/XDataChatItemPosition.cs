using UnityEngine;

/// <summary>
/// Inspector values of ChatItemPosition, copied onto it in ChatItemPosition.Awake when this component is present.
/// </summary>
public class XDataChatItemPosition : MonoBehaviour
{
    public Transform friendItemTrans;
    public Transform systemItemTrans;
    public Transform selfItemTrans;
}
