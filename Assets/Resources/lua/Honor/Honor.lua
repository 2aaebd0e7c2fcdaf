-- order of two players (0: equal)
function HonorSort(honorLevel1, winTimes1, loseTimes1, charId1, honorLevel2, winTimes2, loseTimes2, charId2)
    return 0
end

-- detail text of an honor value
function GetHonorDetailInfo(row, value, type)
    return ""
end
