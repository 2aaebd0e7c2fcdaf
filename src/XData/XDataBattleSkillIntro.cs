using UnityEngine;

/// <summary>
/// Inspector values of BattleSkillIntro, copied onto it in BattleSkillIntro.Awake when this component is present.
/// </summary>
public class XDataBattleSkillIntro : MonoBehaviour
{
    public UILabel lbSkill_0;
    public UILabel lbSkill_1;
    public UILabel lbSkill_2;
    public UILabel lbSkill_3;
    public UISprite PSkill;
    public string AnimName;
}
