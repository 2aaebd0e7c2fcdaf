/// <summary>
/// The camps of the units on a map; the player's camp is team 1.
/// </summary>
public enum MovableObjectCamp
{
    Player = 1,
}
