/*
 * Hide flags on bits 0, 1, 2 and 7, so they combine with bitwise OR.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController
{
    public enum ScenceMask
    {
        Scence_Hide = 1 << 0,
        Role_Hide = 1 << 1,
        Fog_Hide = 1 << 2,
        Role_Disappear = 1 << 7,
    }
}
