using UnityEngine;

/// <summary>
/// Inspector values of HPPanel, copied onto it in HPPanel.Awake when this component is present.
/// </summary>
public class XDataHPPanel : MonoBehaviour
{
    public UISprite unitOne;
    public float OneHP;
    public UISprite unitTwo;
    public float TwoHP;
    public bool _ResetMainAcotrDepth;
    public GameObject StarGo;
    public int[] StarOffset;
}
