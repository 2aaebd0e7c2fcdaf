-- The effect a skill plays on its caster while it runs (ReleaseSkillController), as "effect id|...",
-- or "" for none. No skill has one of its own.
function GetHuichengKeyData(skillId)
    return ""
end
