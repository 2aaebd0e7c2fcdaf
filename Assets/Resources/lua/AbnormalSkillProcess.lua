-- Whether an abnormal state (stun, knock-back ...) breaks the skill a hero is casting
-- (AbnormalManager.GetAbnormalSkillIsInterrupt): "1" breaks it. Every abnormal breaks every skill.
function GetAbnormalSkillIsInterrupt(heroId, skillIndex, effectType)
    return "1"
end
