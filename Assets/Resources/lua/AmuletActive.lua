-- whether the amulet is active
function AmuletActive(amuletType1, amuletType2, amuletType3, amuletType4, amuletType5)
    return 0
end
