-- map id and mode
function GetMapInfo()
    return 0, 0
end

-- amulet and coin reward
function GetReward(fightCapacity)
    return 0, 0
end
