using System;
using System.Collections.Generic;
using selneRo.GameLogic.GM;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class GMJobTest
    {
        // A GM command typed in the console ("$addgold 500", a command of configs/GM_Command) becomes the GM
        // request the server is sent (main 99, through UILogicEvent_GMRequest) and is listed with its result;
        // a command whose number does not parse is listed but sends nothing.
        [Fact]
        public void TypedCommandBecomesTheGMRequest()
        {
            List<object> sent = new List<object>();
            Action<object> onRequest = p => sent.Add(p);
            UILogicManager ui = TSingleton<UILogicManager>.GetInstance();
            ui.AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_GMRequest, onRequest);
            try
            {
                GMCommandMgr gm = TSingleton<GMManager>.GetInstance().CMDMgr;
                gm.SendCommand("$addgold 500");
                gm.SendCommand("$addgold lots");

                Assert.Equal(new object[] { "$addgold 500" }, sent);
                GMDefine.CommandParam last = gm.cmdList[gm.cmdList.Count - 1];
                Assert.Equal("$addgold lots", last.cmd);
                Assert.NotEqual("OK", last.result);
                Assert.Equal("OK", gm.cmdList[gm.cmdList.Count - 2].result);
            }
            finally
            {
                ui.RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_GMRequest, onRequest);
            }
        }
    }
}
