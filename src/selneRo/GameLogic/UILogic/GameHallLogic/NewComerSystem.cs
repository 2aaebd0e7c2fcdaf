/*
 * Drives the new-player tutorial and player creation. It sends name-list and create-player
 * requests to the server, stores the names and creation results that come back, and reports them
 * through per-event listener lists. Tutorial progress is a single step number: InitNewComerSetp
 * snaps a saved step to the start of its stage, GetNextStep maps a stage to the next one, and
 * TeachIsEnd compares the step against MaxStep. UI code registers with AddEventListener, and the
 * system notifies it through RaiseUIEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using xGameData;

namespace selneRo.GameLogic.UILogic.GameHallLogic
{
    /// <summary> 新手指导
    /// </summary>
    public class NewComerSystem : TSingleton<NewComerSystem>, IDisposable
    {
        /// <summary>
        /// The first four values are 0 to 3, and GetStartButton = 4 continues that numbering. The
        /// Get and Click button pairs therefore run from 4 to 33, and the later group starts again
        /// at 10001.
        /// </summary>
        public enum NewComerTeachEventType
        {
            CreateNewComerSuccess,
            CreateNewComerFaile,
            UpdateNewComerNameListFinsh,
            UpdateNewComerTeachStep,

            GetStartButton = 4,
            ClickStartButton,
            GetHightTeachButton,
            ClickHightTeachButton,
            GetTeachSectionButton,
            ClickTeachSectionButton,
            Get3v3Button,
            Click3v3Button,
            GetSkillBUtton,
            ClickSkillBUtton,
            GetTalentButton,
            ClickTalentButton,
            GetInsetButton,
            ClickInsetButton,
            GetInsetGemButton,
            ClickInsetGemButton,
            GetOpenShenRongShiButton,
            ClickOpenShenRongShiButton,
            GetGemButton,
            ClickGemButton,
            GetInSetPanelBackButton,
            ClickInSetPanelBackButton,
            GetPlayerInfoButton,
            ClickPlayerInfoButton,
            GetNationalButton,
            ClickNationalButton,
            GetModificationIconButton,
            ClickModificationIconButton,
            Get5v5Button,
            Click5v5Button,

            GetSelectHeadIconButton=10001,
            ClickSelectHeadIconButton=10002,
            GetSelectCountryIconButton=10003,
            ClickSelectCountryIconButton=10004,
            GetUploadHeadIconButton = 10005,
            ClickUploadHeadIconButton=10006,
            GetMofaZhengButton = 10007,
            ClickMofaZhengButton=10008,
            /// <summary>
            /// Null is the value CurWaittingEventType holds while no button event is awaited.
            /// </summary>
            Null = 10009,
        }
        private int curStep;
        private int selectLv;
        public bool CurStepIsFinsh;
        public bool CurStepPasue;
        public bool isSkipTeach;
        private List<string> m_nameList = new List<string>();
        public bool CurBigStepIsFinsh = true;//用来标识当前大步骤是否结束

        public NewComerTeachEventType CurWaittingEventType = NewComerTeachEventType.Null;
        /// <summary>
        /// Steps at or above this value count as the end of teaching. Because it is a public field,
        /// it can be changed at run time.
        /// </summary>
        public int MaxStep = 950;
        /// <summary>
        /// Holds one multicast delegate per event type, so adding the same listener twice makes it
        /// fire twice.
        /// </summary>
        private Dictionary<NewComerTeachEventType, Action<object>> m_dicEventListeners = new Dictionary<NewComerTeachEventType, Action<object>>();
        public List<string> NameList
        {
            get { return m_nameList; }
        }

        /// <summary> 请求新手名称列表
        /// </summary>
        public void ReqNewComerNameList()
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((ushort)ClientCommandID.ReqGetNameList, null);
        }
       
        /// <summary> 请求创建新手
        /// </summary>
        /// <param name="param"></param>
        public void ReqCreateNewComer(stCreatePlayerParam param)
        {
            // Arguments go in the order name, icon index, network type, device, language type,
            // country ID.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((ushort)ClientCommandID.ReqCreatePlayer, param.name, param.iconIndex, param.networkType,
           param.device, param.languageType, param.countryID);
        }

        /// <summary> 更新新手名称列表
        /// </summary>
        /// <param name="nameList"></param>
        public void UpdateNewComerNameList(List<string> nameList)
        {
            // Names are appended, never replaced. The finish event fires only when the list was
            // empty before this call, so it marks the first batch, and later batches add names
            // silently. An empty first batch still raises the event, with the list still empty.
            bool isEmpty = false;
            if (m_nameList.Count == 0)
            {
                isEmpty = true;
            }
            foreach (var name in nameList)
            {
                m_nameList.Add(name);
            }
            if (isEmpty)
            {
                RaiseUIEvent(NewComerTeachEventType.UpdateNewComerNameListFinsh, null);
            }
        }
        /// <summary> 更新创建玩家结果
        /// </summary>
        /// <param name="result"></param>
        public void UpdateCreateNewComerResult(int result, string newName)
        {
            // Result 0 means success and carries no parameter. Any other result raises the failure
            // event with newName as its parameter.
            if (result == 0)
            {
                RaiseUIEvent(NewComerTeachEventType.CreateNewComerSuccess, null);
            }
            else
            {
                RaiseUIEvent(NewComerTeachEventType.CreateNewComerFaile, newName);
            }
        }

        public int SelectLv
        {
            get { return selectLv; }
            set
            {
                selectLv = value;

            }
        }
        public int CurStep
        {
            get { return curStep; }
            set
            {
                curStep = value;
            }
        }

        /// <summary>
        /// 从0步直接到某一步
        /// </summary>
        /// <param name="step"></param>
        public void InitNewComerSetp(int step)
        {
            // Snaps a saved step to the start of its stage. For example, 250 gives 200, 199 gives
            // 0, 900 gives 800, 960 gives 950, 985 gives 970, and anything from 1000 up gives
            // 1000. Negative steps fall in the first branch and give 0.
            if (step < 200)
            {
                curStep = 0;
            }
            else if (step >= 200 && step < 300)
            {
                curStep = 200;
            }
            else if (step >= 300 && step < 400)
            {
                curStep = 300;
            }
            else if (step >= 400 && step < 500)
            {
                curStep = 400;
            }
            else if (step >= 500 && step < 600)
            {
                curStep = 500;
            }
            else if (step >= 600 && step < 700)
            {
                curStep = 600;
            }
            else if (step >= 700 && step < 800)
            {
                curStep = 700;
            }
            else if (step >= 800 && step < 950)
            {
                curStep = 800;
            }
            else if (step >= 950 && step < 970)
            {
                curStep = 950;
            }
            else if (step >= 970 && step < 1000)
            {
                curStep = 970;
            }
            else if (step >= 1000)
            {
                curStep = 1000;
            }
            else
            {
                curStep = 1000;
            }
        }

        public bool TeachIsEnd
        {
            get 
            { 
                return CurStep >= MaxStep; 
            }
        }
        public int GetNextStep() 
        {
            // Only exact stage starts advance, with two exceptions: anything below 300 (including
            // 0 and 200) goes to 300, and 501 to 503 are treated like 500. Any other value, such
            // as 350 or 950, returns 10000.
            if (CurStep < 300)
            {
                return 300;
            }
            else if (CurStep == 300)
            {
                return 400;
            }
            else if (CurStep == 400)
            {
                return 500;
            }
            else if (CurStep == 500 || CurStep == 501 || CurStep == 502 || CurStep == 503)
            {
                return 600;
            }
            else if (CurStep == 600)
            {
                return 700;
            }
            else if (CurStep == 700)
            {
                return 800;
            }
            else if (CurStep == 800)
            {
                return 950;
            }
            return 10000;
        }
        public bool isShowTPTeach
        {
            get 
            {
                // The hint is shown only on a 1v1 map with the 1v1_NO team mode and outside
                // observer mode, and never once the step has reached 1000.
                bool isShow = TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CombatMapMode_1v1
                              && TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode == CombatTeamMode.CombatTeamMode_1v1_NO
                              && !TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode;
                if (curStep >= 1000)
                    isShow = false;
                return isShow;
            }
        }
        public void AddEventListener(NewComerTeachEventType eventID, Action<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                // Listeners for the same event are combined into one delegate rather than stored
                // separately.
                m_dicEventListeners[eventID] += listener;
            }
            else
            {
                m_dicEventListeners.Add(eventID, listener);
            }
        }
        public void RemoveEventListener(NewComerTeachEventType eventID, Action<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                // Removing the last listener leaves a null value under the key, which RaiseUIEvent
                // checks for.
                m_dicEventListeners[eventID] -= listener;
            }
        }

        public void RaiseUIEvent(NewComerTeachEventType eventID, object param)
        {
            if (m_dicEventListeners.ContainsKey(eventID) && m_dicEventListeners[eventID] != null)
            {
                // Listeners run in the order they were added, each with the same param. An
                // exception from one propagates, and the remaining listeners are not called.
                foreach (Action<object> each in m_dicEventListeners[eventID].GetInvocationList())
                {
                    each(param);
                }
            }
        }

        public void Dispose()
        {
            // Only listeners are dropped; the step, flags and name list keep their values.
            m_dicEventListeners.Clear();
        }

    }
}
