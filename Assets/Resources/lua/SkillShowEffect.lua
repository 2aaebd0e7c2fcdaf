-- The range marks of the skill buttons (SkillButtonPressEffect): GetSkillEffect gives a skill's own mark
-- under Effect/SkillSelectEffect (type 0 its reach, 1 its aim), "" to use the mark of its range shape;
-- IsShowOnMiniMap gives 1 for a skill whose aim shows on the minimap. No skill has its own mark.
function GetSkillEffect(skillId, markType)
    return ""
end

function IsShowOnMiniMap(skillId)
    return 0
end
