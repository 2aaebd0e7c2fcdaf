-- coin and diamond cost of a name change
function ChangeNameCost(times, num)
    return 0, 0
end
