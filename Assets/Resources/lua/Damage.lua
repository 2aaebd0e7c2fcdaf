-- The damage stages of CombatStrategy (CombatADProcesser, CombatAPProcesser, CombatTotalProcesser,
-- CombatFinalProcesser). The C# gathers the skill's numbers and the rolls; these rules turn them into
-- damage. charHelper (LuaHelper) reads an actor's value of an attribute id (with the hit's added value).
local ATTR_AD = 2401            -- attack damage
local ATTR_AP = 2411            -- ability power
local ATTR_ARMOR = 2421         -- armor
local ATTR_MAGIC_RESIST = 2431  -- magic resist
local ATTR_ARMOR_PEN = 2521     -- armor penetration
local ATTR_ARMOR_PEN_RATE = 2524
local ATTR_MAGIC_PEN = 2531     -- magic penetration
local ATTR_MAGIC_PEN_RATE = 2534

-- the role types of the attacker and the defender of the stage that follows
ATTACKER_TYPE = 0
DEFENDER_TYPE = 0

function SetParam(attackerType, defenderType)
    ATTACKER_TYPE = attackerType
    DEFENDER_TYPE = defenderType
end

local function value(actor, attr, addAttr, addValue)
    return charHelper:GetCharactorProperites(actor, addAttr, addValue, attr)
end

-- A defence (armor or magic resist) lowered by a flat penetration and then by a penetration rate
-- (percent), never below 0, takes defence / (100 + defence) of the raw damage away.
local function mitigate(raw, defence, pierce, pierceRate)
    local d = (defence - pierce) * (100 - pierceRate) / 100
    if d < 0 then
        d = 0
    end
    return math.floor(raw * 100 / (100 + d))
end

-- physical damage: the attacker's attack damage plus the skill's own, against the defender's armor
function CalPhyDamage(attacker, attackerRole, defender, defenderRole, effect, distance, skillDamage, pierce, pierceRate, addAttr, addValue)
    local raw = value(attacker, ATTR_AD, addAttr, addValue) + skillDamage
    local pen = value(attacker, ATTR_ARMOR_PEN, addAttr, addValue) + pierce
    local penRate = value(attacker, ATTR_ARMOR_PEN_RATE, addAttr, addValue) + pierceRate
    return mitigate(raw, value(defender, ATTR_ARMOR, addAttr, addValue), pen, penRate)
end

-- spell damage: the attacker's ability power plus the skill's own, against the defender's magic resist
function CalSplDamage(attacker, defender, effect, distance, skillDamage, pierce, pierceRate, addAttr, addValue)
    local raw = value(attacker, ATTR_AP, addAttr, addValue) + skillDamage
    local pen = value(attacker, ATTR_MAGIC_PEN, addAttr, addValue) + pierce
    local penRate = value(attacker, ATTR_MAGIC_PEN_RATE, addAttr, addValue) + pierceRate
    return mitigate(raw, value(defender, ATTR_MAGIC_RESIST, addAttr, addValue), pen, penRate)
end

-- total damage: physical and spell damage together; a critical hit adds its critical damage
-- (ten-thousandths, 5000 adds half)
function CalTotalDamage(attacker, defender, critical, criticalTimes, skillCriticalTimes, ad, ap, effect, distance)
    local total = ad + ap
    if critical == 1 then
        total = total * (10000 + criticalTimes + skillCriticalTimes) / 10000
    end
    return math.floor(total)
end

-- final damage: the total with the damage added to it, raised by the damage rates (percent), and the
-- real damage that no defence takes away
function CalFinalDamage(attacker, defender, totalAdded, skillAdded, totalRate, skillRate, realDamage, skillRealDamage, total, effect, distance)
    local dealt = (total + totalAdded + skillAdded) * (100 + totalRate + skillRate) / 100
    return math.floor(dealt + realDamage + skillRealDamage)
end
