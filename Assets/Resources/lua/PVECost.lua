-- cost of washing an item
function GETUSEDNUMBER(quality, washType)
    return 0
end

-- strengthen level caps
function Strengthen_LEVEL_UP(charLevel, propQuality)
    return 0, 0
end

-- summoner level needed
function Strengthen_NEED_SumonnorLevel(strengthLevel, propQuality)
    return 0
end
