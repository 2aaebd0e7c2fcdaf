using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of StorePanel, copied onto it in StorePanel.Awake when this component is present.
/// </summary>
public class XDataStorePanel : MonoBehaviour
{
    public List<Transform> pageHighLights;
    public Transform popupList;
    public GameObject[] objTabs;
    public Transform storeHeroPage;
    public Transform storeRunePage;
    public Transform storeDecorationPage;
    public Transform storeMonthCardPage;
    public Transform treasurePanel;
    public Animation heroPageAnim;
    public Animation runePageAnim;
    public Animation decorationPageAnim;
    public Animation treasurePageAnim;
}
