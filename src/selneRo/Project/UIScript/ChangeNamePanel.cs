/*
 * Lets the player rename their character. The panel prefills an input with the current name,
 * validates the submitted text, and queries a Lua script for the rename cost, while a
 * UILogicManager event delivers the server's result. The result handler parses a "code,name"
 * string; on success it stores the new name in UserData and raises an update event, otherwise it
 * shows the matching error description. The result listener is registered in init and removed in
 * OnDestroy, and the checks read the text of the input's label rather than the input value.
 */
using System;
using UnityEngine;
using UniLua;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using xGameUtility.UniluaManager;
using PlayerUIManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;

namespace selneRo.Project.UIScript
{
    public class ChangeNamePanel : global::NGUIBasePanel
    {

        protected override void Awake()
        {
            XDataChangeNamePanel component = base.GetComponent<XDataChangeNamePanel>();
            if (component != null)
            {
                base.enabled = component.enabled;
            }
            base.Awake();
            this.init();
        }

        private void init()
        {
            Transform transform = base.transform;
            // Both lookups assume these child paths exist. The submit handler is bound by method
            // name through EventDelegate, so renaming _OnSubmitInput would stop it being called.
            this.m_input = transform.Find("InputPage/Input").GetComponent<global::UIInput>();
            this.m_lbInputName = transform.Find("InputPage/Input/Label").GetComponent<global::UILabel>();
            if (this.m_input)
            {
                this.m_input.keyboardType = global::UIInput.KeyboardType.Default;
                global::EventDelegate item = new global::EventDelegate();
                item.Set(this, "_OnSubmitInput");
                this.m_input.onSubmit.Add(item);
            }
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.Event_Notify_ChangeName_Result, new Action<object>(this.onNotifyChangeNameResult));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // A new Action over the same method and instance compares equal to the one registered
            // in init.
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.Event_Notify_ChangeName_Result, new Action<object>(this.onNotifyChangeNameResult));
        }

        public override void Show()
        {
            base.Show();
            // Only the label is null-checked, yet m_input is used too, so both children must
            // exist.
            if (this.m_lbInputName != null)
            {
                this.m_input.isSelected = true;
                this.m_lbInputName.text = TSingleton<UserData>.GetInstance().charName;
                this.m_input.value = TSingleton<UserData>.GetInstance().charName;
            }
        }

        private void _OnSubmitInput()
        {
            Debug.Log("_OnSubmitInput:" + this.m_lbInputName.text);
            string text = TSingleton<UserData>.GetInstance().charName;
            // Submitting the unchanged name does nothing. An empty name, or one over
            // MaxPlayerNameByteCount bytes, shows a message and stops.
            if (this.m_lbInputName.text == text)
            {
                return;
            }
            if (string.IsNullOrEmpty(this.m_lbInputName.text))
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(278), MessageTipType.Default);
                return;
            }
            if (UIHelper.GetStringByteCount(this.m_lbInputName.text) > ChangeNamePanel.MaxPlayerNameByteCount)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(279), MessageTipType.Default);
                return;
            }
            int changeName_AwardType = 2;
            int coinCost;
            int diamondCost;
            // Cost level 2 is passed to the Lua cost function; if that call fails, both costs stay
            // 0.
            this.getChangeNameCost(changeName_AwardType, out coinCost, out diamondCost);
        }

        private void reqChangeName()
        {
            // Sends the label text as the event payload, and the result comes back through
            // onNotifyChangeNameResult.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.Event_Request_ChangeName, this.m_lbInputName.text);
        }

        private void onNotifyChangeNameResult(object param)
        {
            // The payload must be a string containing a comma: the text before it is the result
            // code and the text after it is the new name. For example, "0,abc" gives code 0 and
            // name "abc". A non-zero code is looked up in ErrorManager, and a code it does not
            // know shows no message.
            string text = (string)param;
            Debug.Log("onNotifyChangeNameResult recv:" + text);
            int length = text.Length;
            int commaIndex = text.IndexOf(',');
            string s = text.Substring(0, commaIndex);
            int resultCode = Convert.ToInt32(s);
            if (resultCode == 0)
            {
                int startIndex = commaIndex + 1;
                string charname = text.Substring(startIndex, length - startIndex);
                TSingleton<UserData>.GetInstance().charName = charname;
                // The update event tells other listeners on UserData that the character info
                // changed.
                TSingleton<UserData>.GetInstance().RaiseEvent("USER_DATA_UPDATECHARINFO", null, null);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(280), MessageTipType.Default);
                return;
            }
            ErrorData errorData;
            if (TSingleton<ErrorManager>.GetInstance().GetData(resultCode, out errorData))
            {
                string promptMessage = UIHelper.getString(281) + errorData.ErrorDesc;
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(promptMessage, MessageTipType.Default);
            }
        }


        private void getChangeNameCost(int level, out int coinNum, out int diamondNum)
        {
            coinNum = 0;
            diamondNum = 0;
            // The Lua chunk is loaded by package path; if it is missing, both outputs stay 0 and
            // an error is logged.
            ILuaState iLuaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("ChangeName/ChangeName");
            if (iLuaState == null)
            {
                Debug.LogError("not found luafile:ChangeName/ChangeName");
                return;
            }
            try
            {
                // Pushes the global function and one integer argument, then calls it expecting two
                // results.
                iLuaState.GetGlobal("ChangeNameCost");
                iLuaState.PushInteger(level);
                int nArgs = 1;
                int nRet = 2;
                iLuaState.Call(nArgs, nRet);
                if (iLuaState.Status == ThreadStatus.LUA_OK)
                {
                    // Results are read from absolute stack slots 1 and 2, which only holds when
                    // the stack was empty before the call. The first result is the coin cost and
                    // the second is the diamond cost.
                    coinNum = iLuaState.ToInteger(1);
                    diamondNum = iLuaState.ToInteger(2);
                }
                else
                {
                    // A failed call leaves its error message on top of the stack. The exception
                    // carries it to the catch below, which logs it, and the results are not popped
                    // on that path.
                    throw new Exception(iLuaState.ToString(-1));
                }
                iLuaState.Pop(2);
            }
            catch (Exception ex)
            {
                Debug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", "ChangeName/ChangeName", "ChangeNameCost", ex));
            }
        }


        /// <summary>
        /// Names whose byte count is above 14 are rejected; exactly 14 passes.
        /// </summary>
        private const int MaxPlayerNameByteCount = 14;

        private const string m_PathluaFile = "ChangeName/ChangeName";

        private const string m_luaFun = "ChangeNameCost";

        private global::UILabel m_lbInputName;

        private global::UIInput m_input;

    }
}
