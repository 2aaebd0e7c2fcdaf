-- The behaviour tree of a role the client drives (AbastructCharactorCreator._GetAIBehaviourName):
-- the tree behaviour/hero/hero_<name>; a role with no tree of its own falls back to behaviour/sample.
function GetHeroAI(roleId, combatModel, remoteMode, rank)
    return tostring(roleId)
end
