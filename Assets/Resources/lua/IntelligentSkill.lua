-- Target choice of skills (SelectTargetHelper). Rates are in thousandths; the values are the client's own
-- defaults.
MAXSKILLDISRATE = 1000
SKILLHPFIRSTRATE = 1000
ADDSKILLATTCKDIS = 0
ISLOCKTOMINHPVALUE = 1

-- 1 for a skill whose target the client picks by itself (GetIntelligentSkill); none of the skills
function GetIntelligentSkill(skillId, operationType)
    return 0
end

-- 1 for a skill aimed at a point in a direction (GetDirPonitSkill); none of the skills
function GetDirPonitSkill(skillId)
    return 0
end

-- 1 for an instant skill (GetInsSkill); none of the skills
function GetInsSkill(skillId)
    return 0
end
