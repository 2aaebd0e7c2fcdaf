/*
 * Reports an attack or skill reaching a defender, with its source type and id; Clear zeroes the
 * ids and restores EDST_NONT, the value a new instance has.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// An attack or skill reaching its target.
    /// </summary>
    public class HitTargetArgs : TEventArgs<HitTargetArgs>, IClear
    {
        public int AttackerID;
        public int DefencerID;
        public EDamageSourceType eSourceType = EDamageSourceType.EDST_NONT;
        public int iSourceID;

        public HitTargetArgs() { }

        public void Clear()
        {
            AttackerID = 0;
            DefencerID = 0;
            eSourceType = EDamageSourceType.EDST_NONT;
            iSourceID = 0;
        }
    }
}
