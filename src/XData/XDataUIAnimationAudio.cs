using UnityEngine;

/// <summary>
/// Inspector values of UIAnimationAudio, copied onto it in UIAnimationAudio.Awake when this component is present.
/// </summary>
public class XDataUIAnimationAudio : MonoBehaviour
{
    public int AudioID;
    public int AudioID1;
    public int AudioID2;
    public int AudioID3;
    public int AudioID4;
    public int AudioID5;
    public int AudioID6;
    public int AudioID7;
    public int AudioID8;
    public int AudioID9;
    public int AudioID10;
}
