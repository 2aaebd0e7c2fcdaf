-- diamond cost of a name change (the game server takes 100 diamonds when no rename card is owned)
function ChangeNameCost(times, num)
    return 100
end
