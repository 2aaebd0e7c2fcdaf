-- The hooks of the AI objects (missiles, halos, bumps; AICharactorManger). Each object names its own rule
-- by its LuaPath; a hook returns the '|' list of skill effect ids the event sets off, or "" for none.
-- No object names a rule, so the objects act by their own data alone.
RULES = {}

local function rule(luaname, hook, ...)
    local r = RULES[luaname]
    if r == nil or r[hook] == nil then
        return ""
    end
    return r[hook](...)
end

-- the object hit a target (its count of hits so far and the distance it has flown)
function OnMainOnCollision(luaname, instanceId, roleId, count, moveDistance)
    return rule(luaname, "OnCollision", instanceId, roleId, count, moveDistance)
end

-- a target came into the object's halo
function OnMainOnHaloEnter(luaname, instanceId, roleId, teamId, targetRoleType, targetTeamId, distance)
    return rule(luaname, "OnHaloEnter", instanceId, roleId, teamId, targetRoleType, targetTeamId, distance)
end

-- the object bumped into a target (isTargeter: the target it was sent at)
function OnMainOnBumpEnter(luaname, instanceId, roleId, teamId, targetRoleType, targetTeamId, isTargeter)
    return rule(luaname, "OnBumpEnter", instanceId, roleId, teamId, targetRoleType, targetTeamId, isTargeter)
end

-- the object's move state changed: the sound to play, -1 for none
function OnMainMoveStateChange(luaname, instanceId, roleId, moveState)
    local r = RULES[luaname]
    if r == nil or r.OnMoveStateChange == nil then
        return -1
    end
    return r.OnMoveStateChange(instanceId, roleId, moveState)
end
