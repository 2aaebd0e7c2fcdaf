-- The role a level adds in place of a basic one (DynamicCharactorMgr.GetAddRoleID, AddRoleByTypeAction):
-- given the role type, the basic role id and the seconds the battle has run, the id to add instead,
-- or 0 to add the basic role. No role grows into another as the battle goes on.
function GetAddRoleID(roleType, basicId, battleTime)
    return 0
end
