-- highest inscription level
function GetInscriptionMaxLevel()
    return 0
end

-- spell effect id
function GetSpellEffect(insNum, lowestLevel, headFrame)
    return 0
end

-- cost of opening a page
function OpenSpellPageCost(pageIndex, costType)
    return 0
end

-- money type and cost of a polish
function PolishCostInClient(level)
    return 0, 0
end
