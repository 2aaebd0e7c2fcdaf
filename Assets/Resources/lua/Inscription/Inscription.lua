-- highest inscription level
function GetInscriptionMaxLevel()
    return 0
end

-- spell effect id
function GetSpellEffect(insNum, lowestLevel, headFrame)
    return 0
end

-- cost of opening a page: in gold for costType 2, else in diamonds (GemCheckPanel asks for 0 and shows the diamond
-- icon); the server charges the same (stubs/GameServer Catalogue.GemPagePrice)
function OpenSpellPageCost(pageIndex, costType)
    if costType == 2 then
        return 500
    end
    return 50
end

-- money type and cost of a polish
function PolishCostInClient(level)
    return 0, 0
end
