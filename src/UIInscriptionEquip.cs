/// <summary>
/// Gem (inscription) equip screen definitions.
/// </summary>
public class UIInscriptionEquip
{
    /// <summary>
    /// Owner of a bag slot update; eTheHero is the hero's own equipment bag.
    /// </summary>
    public enum EquipBagType
    {
        eTheHero = 0,
    }
}
