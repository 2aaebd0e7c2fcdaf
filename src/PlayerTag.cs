/// <summary>
/// Which player a battle view shows. PT_ME is the player; for the others an even value is one
/// of the player's partners and an odd value an enemy, at index value / 2 of the partner or
/// enemy list (enemy is the first enemy).
/// </summary>
public enum PlayerTag
{
    PT_ME = 0,
    enemy = 1,
    enemy_partner1 = 3,
    enemy_partner3 = 5,
}
