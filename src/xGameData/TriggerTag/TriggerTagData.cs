using System.Collections.Generic;

namespace xGameData.TriggerTag
{
    /// <summary>
    /// One trigger tag of the tag table: the stack it starts with and may reach, how long it lasts
    /// (unless infinite), and the effects it shows while on an actor.
    /// </summary>
    public class TriggerTagData
    {
        public int ID;
        public int InitCount;
        public int MaxOverlap;
        public float LastedTime;
        public bool IsInfinite;
        public List<int> FXs = new List<int>();
    }
}
