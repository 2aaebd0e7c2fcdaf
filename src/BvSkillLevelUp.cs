using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

/// <summary>
/// Level-up button of one skill slot on the battle view. InitSkill binds it to the player's main
/// hero; a click asks to raise the skill in slot SkillIndex by one level, which
/// UseHeroSkillHelper.RequestLevelSkill allows only with a skill point and the level the next
/// skill level needs.
/// </summary>
public class BvSkillLevelUp : MonoBehaviour
{
    public int SkillIndex;

    private DynamicCharactor m_Hero;

    public void InitSkill()
    {
        m_Hero = DynamicCharactorMgr.GetInstance().FindCharactor(LevelInfoManager.GetInstance().GetMainHeroMasterID());
        UIEventListener.Get(gameObject).onClick = _OnClick;
    }

    private void _OnClick(GameObject go)
    {
        if (m_Hero == null)
            return;
        HeroSkillModel skill = m_Hero.GetSkillModelByIndex(SkillIndex);
        if (skill != null)
            UseHeroSkillHelper.RequestLevelSkill(skill.ID, m_Hero);
    }
}
