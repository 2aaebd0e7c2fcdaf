/*
 * Colors a tower's minimap frame: a custom green when the tower's team matches the player's team,
 * red otherwise. Awake may take Frame from XDataMiniMap_Tower.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

public class MiniMap_Tower : MonoBehaviour
{
    public UIWidget Frame;

    private Color AllyColor = new Color32(140, 184, 0, 255);   //{ R: 0x8C, G: 0xB8, B: 0x00, A: 0xFF }

    private Color EnemyColor = Color.red;

    public void SetTeam(int teamID)
    {
        // When Frame is null, SetTeam changes nothing for either team.
        if (teamID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
        {
            if (null != Frame)
            {
                Frame.color = AllyColor;
            }
        }
        else
        {
            if (null != Frame)
            {
                Frame.color = EnemyColor;
            }
        }
    }

    private void Awake()
    {
        XDataMiniMap_Tower data = this.GetComponent<XDataMiniMap_Tower>();
        if(null != data)
        {
            this.enabled = data.enabled;
            Frame = data.Frame;
        }
    }

}
