/*
 * Per-player hero-selection record holding a character id, a hero id and a check flag.
 */
namespace selneRo.RemoteScript.Struct
{
    /**
     * 选择英雄信息 
     * charId(4)
     * heroId(4)
     * bCheck(1)
     */
    public struct SelectInfo
    {
        public int charId;
        public int heroId; 
        public bool bCheck;     
    }
}
