-- sub-classes shown for an item class, '|'-separated
function GetShowList(itemClass)
    return ""
end
