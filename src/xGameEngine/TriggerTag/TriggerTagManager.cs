using System.Xml;
using xGameData.TriggerTag;
using xGameEngine.TriggerEvent;
using xGameUtility.Helper;

namespace xGameEngine.TriggerTag
{
    /// <summary>
    /// The trigger tag table (configs/TriggerTag, RECORD rows with ID, InitCount, MaxOverlap,
    /// LastedTime, IsInfinite and FXs "1;2") and a level's extra table that overrides it by id.
    /// </summary>
    public class TriggerTagManager : TriggerTableManager<TriggerTagManager, TriggerTagData>
    {
        public TriggerTagManager() : base("TriggerTag")
        {
        }

        protected override TriggerTagData _Read(XmlNode node)
        {
            TriggerTagData data = new TriggerTagData();
            data.ID = XMLDataHelper.Parse(node, "ID", 0);
            data.InitCount = XMLDataHelper.Parse(node, "InitCount", 0);
            data.MaxOverlap = XMLDataHelper.Parse(node, "MaxOverlap", 0);
            data.LastedTime = XMLDataHelper.Parse(node, "LastedTime", 0f);
            data.IsInfinite = XMLDataHelper.Parse(node, "IsInfinite", 0) != 0;
            data.FXs = _IntList(node, "FXs");
            return data;
        }
    }
}
