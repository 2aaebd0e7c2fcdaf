using selneRo.GameLogic.GM;
using selneRo.GameLogic.Setter;
using selneRo.GameLogic.UILogic;
using selneRo.Utility;
using xGameUtility;
using xPathfind;
using Xunit;

namespace selneRo.Tests
{
    public class CoreLibraryTest
    {
        // the setter manager is one shared instance, however it is reached
        [Fact]
        public void SetterManagerIsOneInstance()
        {
            Assert.Same(SetterManager.GetInstance(), TSingleton<SetterManager>.GetInstance());
        }

        // the read-only view of a notifier tells its listener (current, last) on a change, not on an equal value
        [Fact]
        public void ValueNotifierListenerFiresOnChange()
        {
            TSimpleNotifier<int> source = new TSimpleNotifier<int>(1);
            TValueNotifier<int> view = new TValueNotifier<int>(source);
            int calls = 0, cur = 0, last = 0;
            view.AddListener((c, l) => { calls++; cur = c; last = l; });
            source.Value = 1;
            source.Value = 5;
            Assert.Equal(1, calls);
            Assert.Equal(5, cur);
            Assert.Equal(1, last);
            Assert.Equal(5, view.Value);
        }

        // a recycled search node is handed out again, with the new values
        [Fact]
        public void RecycledNodeSearchIsReused()
        {
            NodeSearch first = NodeSearch.AutoCreate(1, 5);
            NodeSearch.TestRecycle(first);
            NodeSearch second = NodeSearch.AutoCreate(2, 3);
            Assert.Same(first, second);
            Assert.Equal(2, second.ID);
            Assert.Equal(3, second.F);
        }

        // the GM console reads its commands from configs/GM_Command through FS
        [Fact]
        public void GMCommandsLoadFromConfig()
        {
            GMCommandDataMgr mgr = new GMCommandDataMgr();
            mgr.Init();
            Assert.Equal(4, mgr.GetDataByCMD("$ADDGOLD").index);
        }

        // the UI script package is loaded and its function called (a missing script would answer true)
        [Fact]
        public void UILuaScriptAnswers()
        {
            Assert.False(new UILuaManager().CouldRenewCredit(10));
        }
    }
}
