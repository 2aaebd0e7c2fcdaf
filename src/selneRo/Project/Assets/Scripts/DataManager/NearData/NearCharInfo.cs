//---------------------------------------------------------------------------
//@for near player data 
//---------------------------------------------------------------------------

namespace selneRo.Project.Assets.Scripts.DataManager.NearData
{
    /// <summary>
    /// Plain holder for one player's peer string ID, character ID and name, role, team, instance
    /// and head IDs, plus ready and hero-configured flags. It has no logic, and every property has
    /// a public setter.
    /// </summary>
    public class NearCharInfo
    {
        public string peerId { get; set; }
        public int charId { get; set; }
        public string charName { get; set; }
        public int roleId { get; set; }
        public bool hasConfigHero { get; set; }
        public bool ready { get; set; }
        public int teamId { get; set; }
        public int roleInsId { get; set; }
        public int instanceId { get; set; }
        public int headId { get; set; }
    }
}
