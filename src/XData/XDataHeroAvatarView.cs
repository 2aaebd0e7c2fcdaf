using UnityEngine;
using selneRo.Project.UIScript;

/// <summary>
/// Inspector values of HeroAvatarView, copied onto it in HeroAvatarView.Awake when this component is present.
/// </summary>
public class XDataHeroAvatarView : MonoBehaviour
{
    public AvatarType avatarType;
    public UsePage usePage;
    public GameObject objHideRoot;
    public Transform avatarItemRoot;
}
