-- talent points of a level
function ReturnAbilityNum(level)
    return 0
end

-- cost of resetting talents
function ReSetAbility(times, level)
    return 0
end
