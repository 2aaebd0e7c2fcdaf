-- The damage stages of CombatStrategy (CombatADProcesser ... CombatFinalProcesser). Each stage adds up
-- what it is given; charHelper (LuaHelper) reads the actors' values.
local ATTR_AD = 2401
local ATTR_AP = 2411

-- physical damage: the attacker's attack damage plus the skill's own damage
function CalPhyDamage(attacker, attackerRole, defender, defenderRole, effect, distance, skillDamage, pierce, pierceRate, addAttr, addValue)
    return math.floor(charHelper:GetCharactorProperites(attacker, addAttr, addValue, ATTR_AD) + skillDamage)
end

-- spell damage: the attacker's ability power plus the skill's own damage
function CalSplDamage(attacker, defender, effect, distance, skillDamage, pierce, pierceRate, addAttr, addValue)
    return math.floor(charHelper:GetCharactorProperites(attacker, addAttr, addValue, ATTR_AP) + skillDamage)
end

-- total damage: physical and spell damage together
function CalTotalDamage(attacker, defender, critical, criticalTimes, skillCriticalTimes, ad, ap, effect, distance)
    return math.floor(ad + ap)
end

-- final damage: the total with the damage added to it and the real damage
function CalFinalDamage(attacker, defender, totalAdded, skillAdded, totalRate, skillRate, realDamage, skillRealDamage, total, effect, distance)
    return math.floor(total + totalAdded + skillAdded + realDamage + skillRealDamage)
end
