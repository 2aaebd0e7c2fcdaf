using UnityEngine;

/// <summary>
/// Inspector values of NearFriendsPrompt, copied onto it in NearFriendsPrompt.Awake when this component is present.
/// </summary>
public class XDataNearFriendsPrompt : MonoBehaviour
{
    public string Prompt_Animation;
    public string Prompt_ChangeButton_Animation;
}
