-- ladder matches allowed
function GetTianTiMaxTimes(ladderTimes, version, ladderHonor)
    return 0
end

-- friends allowed after so many expansions
function FriendOfThisLv(time)
    return 0
end

-- cost of the next friend-list expansion
function CostToGotFriendNum(time, moneyType)
    return 0
end
