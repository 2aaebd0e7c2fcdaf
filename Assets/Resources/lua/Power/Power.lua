-- stamina limit
function GeMaxPowerLimit(level)
    return 0
end

-- cost of buying stamina (20 a purchase): 10 diamonds, as the server charges it
function BuyPowerCost(costType, buyTime)
    return 10
end
