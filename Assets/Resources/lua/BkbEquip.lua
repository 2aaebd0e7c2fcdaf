-- 1 for a battle item whose skill can be used while its holder is controlled (PropUseSkillHelper);
-- no item can.
function IsCanUseByControl(itemId)
    return 0
end
