-- Shoes among the battle items (ShowOrderManager): IsShoes gives "1" for an item that is a pair of shoes;
-- DoEffectbyShoes gives the '|' list of skill effect ids the worn shoes add, "" for none. The battle shop
-- sells no shoes.
SHOES = {}

function IsShoes(itemId)
    if SHOES[itemId] ~= nil then
        return "1"
    end
    return "0"
end

function DoEffectbyShoes(itemId)
    return SHOES[itemId] or ""
end
