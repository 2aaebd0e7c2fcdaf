-- battles still needed to unlock the mode
function IsCanBattle(mapMode, teamMode, battleTime)
    return 0
end

-- tips type of the mode
function TipsType(mapMode, teamMode)
    return 0
end

-- UI string id and reason id of a report position (0: no reason)
function JuBao(posId)
    return 0, 0
end

-- credit level of a credit value
function CreditLevel(credit)
    return 0
end

-- 1 when the credit can be renewed
function CouldRenewCredit(credit)
    return 0
end

-- cost of renewing the credit
function RenewCreditCost(credit)
    return 0
end
