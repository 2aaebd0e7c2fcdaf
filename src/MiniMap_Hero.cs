/*
 * Sets a hero's minimap icon sprite and colors its rim by relation to the local player: yellow for
 * the main hero, green for teammates, red for everyone else. Awake may replace Icon and Rim with
 * values from XDataMiniMap_Hero.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

public class MiniMap_Hero : MonoBehaviour
{
    
    public UISprite Icon;

    /// <summary>
    /// 头像外框颜色
    /// </summary>
    public UIWidget Rim;

    private Color AllyColor = Color.green;

    private Color EnemyColor = Color.red;

    private Color MyColor = Color.yellow;

    public void SetInfo(DynamicCharactor actor, UIAtlas atlasName, string spriteName)
    {
        if (null != Icon)
        {
            // A null atlas keeps the icon's current atlas, but the sprite name is still applied.
            if (null != atlasName)
            {
                Icon.atlas = atlasName;
            }
            Icon.spriteName = spriteName;

        }

        if (null != Rim)
        {
            // When Rim is set, actor must be non-null because TeamID is read here. The main-hero
            // check applies only within the player's team.
            if (actor.TeamID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                if (actor.InstanceID == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    Rim.color = MyColor;
                }
                else
                {
                    Rim.color = AllyColor;
                }
            }
            else
            {
                Rim.color = EnemyColor;
            }
        }
    }

    private void Awake()
    {
        XDataMiniMap_Hero data = this.GetComponent<XDataMiniMap_Hero>();
        if (null != data)
        {
            this.enabled = data.enabled;
            // With a data component present, these assignments replace any inspector values, even
            // with null.
            Icon = data.Icon;
            Rim = data.Rim;
        }
    }
}
