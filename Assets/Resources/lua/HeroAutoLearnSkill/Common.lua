-- The skills a hero learns by itself when it gains a level (HeroStaticController, with auto learning on):
-- given the hero's role, its new level and the levels of skill slots 0, 1 and 2, the '|' list of slots to
-- raise. One point a level: the ultimate (slot 2) at hero levels 4 and 8, else the lower of slots 0 and 1.
function AutoLearnSkill(roleId, heroLevel, level0, level1, level2)
    if heroLevel >= 4 * (level2 + 1) then
        return "2"
    end
    if level1 < level0 then
        return "1"
    end
    return "0"
end
