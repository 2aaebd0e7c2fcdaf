-- The behaviour tree of a role the client drives (AbastructCharactorCreator._GetAIBehaviourName): the tree
-- behaviour/hero/hero_<name>; a role with no tree of its own falls back to behaviour/sample. The towers share
-- the tower tree.
AI_NAMES = { [14000] = "tower", [15000] = "tower", [211] = "pve", [212] = "pve", [213] = "pve", [214] = "pve", [215] = "pve" }

function GetHeroAI(roleId, combatModel, remoteMode, rank)
    return AI_NAMES[roleId] or tostring(roleId)
end
