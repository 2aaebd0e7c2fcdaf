-- 1 for a skill that cooldown reduction does not shorten being accelerated by its own rule
-- (HeroSkillModel.IsAccelerateSkill); none of the skills is.
function GetAccelerateSkill(skillId)
    return 0
end
