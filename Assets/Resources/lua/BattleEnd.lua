-- The battle end scripts of CombatReporterDataManager.

-- The diamond price of reviving at once, with iTime seconds still to wait (ReliveCDTimeDisplay
-- shows it on every tick; the combat server charges the same): one diamond a second, at least one.
function Battle_Relive_Consume(iTime)
    if iTime < 1 then
        return 1
    end
    return iTime
end

-- The line that tells how the battle ended: result 1 won, 2 lost; the end reason and the kills.
function Battle_End_Information(result, reason, killNum)
    if result == 1 then
        return "Victory, " .. killNum .. " kills"
    end
    return "Defeat, " .. killNum .. " kills"
end
