-- The skill effects a script effect sets off (InvkeLuaInstEffectCmd44): for the effect's first
-- parameter, the '|' list of skill effect ids to invoke, "" for none. No effect names a list.
EFFECTS = {}

function Effect_main(effectKey)
    return EFFECTS[effectKey] or ""
end
