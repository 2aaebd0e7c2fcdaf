using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of HeroManagePanel, copied onto it in HeroManagePanel.Awake when this component is present.
/// </summary>
public class XDataHeroManagePanel : MonoBehaviour
{
    public UITexture texHeroPicture;
    public UILabel lbHeroName;
    public UITexture texRareLevel;
    public GameObject[] objStarNum;
    public List<Transform> highlights;
    public List<GameObject> leftButtons;
    public GameObject objRightPanel;
}
