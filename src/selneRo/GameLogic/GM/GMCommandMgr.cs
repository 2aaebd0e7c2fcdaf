/*
 * Runs typed GM console commands and keeps their history. SendCommand passes the text to
 * ProcessCMD, which splits it on spaces and finds the command's entry through GMManager's data
 * manager. ProcessCMD then dispatches on that entry's index to a built-in console action, a server
 * request raised as a UI event, or a client-side toggle. GetResult appends each result to cmdList
 * and fires onListChanged. Close fires onUIOperation and adds no history. curIndex supplies each
 * entry's ID; Cls, Close and Dispose all reset it.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;

namespace selneRo.GameLogic.GM
{
    public class GMCommandMgr : IDisposable
    {
        private UnityAction mListChangedCallback;

        public event UnityAction onListChanged
        {
            add { mListChangedCallback = (UnityAction)Delegate.Combine(mListChangedCallback, value); }
            remove { if (mListChangedCallback != null)mListChangedCallback = (UnityAction)Delegate.Remove(mListChangedCallback, value); }
        }

        private UnityAction<GMDefine.UIOperation> mUIOperationCallback;

        public event UnityAction<GMDefine.UIOperation> onUIOperation
        {
            add { mUIOperationCallback = (UnityAction<GMDefine.UIOperation>)Delegate.Combine(mUIOperationCallback, value); }
            remove { if (mUIOperationCallback != null)mUIOperationCallback = (UnityAction<GMDefine.UIOperation>)Delegate.Remove(mUIOperationCallback, value); }
        }

        /// <summary>
        /// Starts at -1 so the first command gets ID 0; ProcessCMD increments it before handling
        /// each command.
        /// </summary>
        private int curIndex = -1;
        private List<GMDefine.CommandParam> mCMDList = new List<GMDefine.CommandParam>();

        public GMCommandMgr() 
        {
            
        }

        public List<GMDefine.CommandParam> cmdList
        {
            get { return mCMDList; }
        }

        public void SendCommand(string cmd)
        {
            ProcessCMD(cmd);
        }

        public void GetResult(int Id, string cmd, string result)
        {
            // Negative IDs are dropped without notification. This is how a Close command, which
            // sets curIndex to -1, stays out of the history.
            if (Id < 0)
            {
                return;
            }

            GMDefine.CommandParam param = new GMDefine.CommandParam();
            param.ID = Id;
            param.cmd = cmd;
            param.result = result;

            mCMDList.Add(param);

            OnNotifyListChanged();
        }

        private void ProcessCMD(string txt)
        {
            // Only the exact empty string is ignored; text made of spaces still splits and goes
            // through the lookup.
            if (txt == string.Empty) return;
            // Split keeps empty tokens, so "coin  5" with two spaces gives three tokens and later
            // fails the integer parse with the format-error message.
            string[] param = txt.Split(' ');
            if (param == null)
            {
                param = new string[1] { txt };
            }

            if (param != null && param.Length > 0)
            {
                curIndex++;
                string ret = string.Empty;
                string cmd = param[0];
                GMCommondData data = TSingleton<GMManager>.GetInstance().CMDDataMgr.GetDataByCMD(cmd);
                // The index ranges below mirror GMDefine.CMD: 1 to 3 are console actions, 4 to 8
                // (Coin through Corps_Score) are server requests, and 100 (ShowFPS) is the only
                // client command. Any other index reports the command as not runnable.
                int index = data.index;
                if (index == (int)GMDefine.CMD.Help)
                {
                    ret = ProcessHELP(param);
                }
                else if (index == (int)GMDefine.CMD.Cls)
                {
                    ret = ProcessCLS();
                }
                else if (index == (int)GMDefine.CMD.Close)
                {
                    ret = ProcessClose();
                }
                else if(index >=  (int)GMDefine.CMD.Coin && index <= (int)GMDefine.CMD.Corps_Score)
                {
                    ret = ProcessCommon(param);
                }
                else if (index >= (int)GMDefine.CMD.ShowFPS && index <= (int)GMDefine.CMD.ShowFPS)
                {
                    ret = ProcessClientCmd(index,param);
                }
                else
                {
                    ret = ProcessError(cmd);
                }

                // txt is recorded whole, so the history shows the command as typed, arguments
                // included.
                GetResult(curIndex, txt, ret);
            }
        }

        private string ProcessHELP(string[] param)
        {
            // A bare help returns the cached list of every command, while "help coin" returns that
            // one command's description and format on two lines.
            if (param.Length == 1)
            {
                return GMDefine.helpDesc;
            }
            //单个命令帮助
            else if (param.Length == 2)
            {
                string cmd = param[1];
                GMCommondData data = TSingleton<GMManager>.GetInstance().CMDDataMgr.GetDataByCMD(cmd);
                // Only entries with a positive index count as known. Anything else, or more than
                // one argument, falls through to the not-runnable message.
                if (data.index > 0)
                {
                    return data.desc + "\n" + data.format;
                }
                
            }

            return "不可运行命令";
        }

        private string ProcessCLS()
        {
            mCMDList.Clear();
            // The history is cleared and curIndex is set to 0. ProcessCMD then records the cls
            // command itself with ID 0, so the next command gets ID 1.
            curIndex = 0;
            return string.Empty;
        }

        private string ProcessClose()
        {
            // Setting -1 makes ProcessCMD's GetResult call skip this command, and the next command
            // starts numbering again at 0.
            this.curIndex = -1;
            OnNotifyUIOperation(GMDefine.UIOperation.Hide);
            return string.Empty;
        }

        private string ProcessCommon(string[] param)
        {
            if (param == null)
            { 
                return ("缺少参数");
            }

            return GMReuqest(param);
        }

        private string ProcessClientCmd(int idx, string[] param)
        {
            if (param == null)
            { 
                return ("缺少参数");
            }

            GMDefine.CMD cmd = (GMDefine.CMD)idx;
            switch (cmd)
            {
                case GMDefine.CMD.ShowFPS:  //显示/隐藏FPS
                    // The whole token array, command name included, is passed as the event
                    // payload.
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_STATRequest, param);
                    return  "OK";
            }

            return "Error Cmd";
        }

        private string GMReuqest(params string[] paramArray)
        {
            // Only one or two integer arguments are accepted, and the command is rebuilt from the
            // parsed numbers, so "coin 007" is sent as "coin 7". Values outside the int range fail
            // to parse and return the format-error message.
            if (paramArray.Length >= 2)
            {
                string cmd = paramArray[0];
                int iLength = paramArray.Length;
                switch (iLength)
                {
                    case 2:
                        {
                            int firstArg = 0;
                            if (int.TryParse(paramArray[1], out firstArg))
                            {

                                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_GMRequest, string.Format("{0} {1}", cmd, firstArg));
                                return  "OK";
                            }
                        }
                        break;
                    case 3:
                        {
                            int firstArg = 0;
                            int secondArg = 0;
                            if (int.TryParse(paramArray[1], out firstArg) && int.TryParse(paramArray[2], out secondArg))
                            {
                                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_GMRequest, string.Format("{0} {1} {2}", cmd, firstArg, secondArg));
                                return  ("OK");
                            }
                        }
                        break;

                }
            }
            return  ("格式错误");
        }


        private string ProcessError(string cmd)
        {
            return ("'" + cmd +  "'是不可运行命令！");
        }

        private void OnNotifyListChanged()
        {
            if (mListChangedCallback != null)
            {
                mListChangedCallback.Invoke();
            }
        }

        private void OnNotifyUIOperation(GMDefine.UIOperation operation)
        {
            if (mUIOperationCallback != null)
            {
                mUIOperationCallback.Invoke(operation);
            }
        }

        public void Dispose()
        {
            // After this the next command gets ID 0, and no listener is notified until one
            // subscribes again.
            this.curIndex = -1;
            mCMDList.Clear();
            mListChangedCallback = null;
            mUIOperationCallback = null;
        }
    }
}
