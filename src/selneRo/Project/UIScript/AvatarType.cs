namespace selneRo.Project.UIScript
{
    /// <summary>
    /// What a HeroAvatarView lists: skins or weapons of a hero.
    /// </summary>
    public enum AvatarType
    {
        Skin,
        Weapon,
    }
}
