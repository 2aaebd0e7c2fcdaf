-- cost of creating a corps
function GetCreateCorpsCost(mode)
    return 0
end

-- honor levels allowed to join
function GetMinHonorLevel()
    return ""
end
