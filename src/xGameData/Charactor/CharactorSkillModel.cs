namespace xGameData.Charactor
{
    /// <summary>
    /// Definitions of an actor's skill slots.
    /// </summary>
    public class CharactorSkillModel
    {
        /// <summary>
        /// A skill slot flag kept in the dynamic data: 1 when the slot is usable.
        /// </summary>
        public enum EBOOLTYPE
        {
            enable = 1,
        }
    }
}
