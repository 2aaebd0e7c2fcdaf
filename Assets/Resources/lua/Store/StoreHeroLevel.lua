-- highest hero level
function GetMaxLevel()
    return 0
end

-- item id of the hero stone
function GetHeroStoneID()
    return 0
end

-- attributes shown, '|'-separated
function GetShowList()
    return ""
end

-- money type and amount of a level-up
function GetCost(heroID, level)
    return 0, 0
end

-- whether the level-up is open
function GetEnable(heroID, level)
    return false
end
