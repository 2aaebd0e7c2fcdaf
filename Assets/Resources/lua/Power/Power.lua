-- stamina limit
function GeMaxPowerLimit(level)
    return 0
end

-- cost of buying stamina
function BuyPowerCost(times, level)
    return 0
end
