#if !LOGIC_SERVER
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
public class MiniMapManager : MonoBehaviour 
{
    public GameObject MiniMap;
    public GameObject MiniMap_3v3;
    void _ChooseMiniMap()
    {
        if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.ThreeVersusThree)
        {
            if (null != MiniMap)
            {
                MiniMap.SetActive(false);
            }
            MiniMap_3v3.SetActive(true);
        }
        else
        {
            MiniMap.SetActive(true);
            MiniMap_3v3.SetActive(false);
        }
    }
    void Awake()
    {
        XDataMiniMapManager miniMapManager = GetComponent<XDataMiniMapManager>();
        if (null != miniMapManager)
        {
            enabled = miniMapManager.enabled;
            MiniMap = miniMapManager.MiniMap;
            MiniMap_3v3 = miniMapManager.MiniMap_3v3;
        }
        _ChooseMiniMap();
    }

}
#endif
