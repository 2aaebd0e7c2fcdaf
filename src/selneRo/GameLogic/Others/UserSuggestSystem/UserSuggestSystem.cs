/*
 * Holds the suggestion configuration and the player's question history received from the server,
 * and sends new suggestions and bug reports. A commit is refused with a UI message when the same
 * text was already committed (until Dispose), or when the same type was committed within
 * CommitIntervalTime seconds of Time.timeSinceLevelLoad. A new-notice push from the server sets a
 * notifier and requests the history again; MarkNoticeAsRead clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.Others.UserSuggestSystem
{
    public class UserSuggestSystem : TSingleton<UserSuggestSystem>, IDisposable
    {

        public UserSuggestSystem()
        {

        }

        TSimpleNotifier<bool> mHasNewNotice = new TSimpleNotifier<bool>(false);

        private List<SuggestData> mSuggestList = new List<SuggestData>();
        /// <summary>
        /// Texts already sent, checked before every commit.
        /// </summary>
        private List<string> mCommittedStringList = new List<string>();

        // 不能重复上报
        const int CommitIntervalTime = 30;
        /// <summary>
        /// Starting at float.MinValue makes the elapsed time huge, so the first commit of each type
        /// passes the interval check.
        /// </summary>
        CommitParam mLastCommitTime = new CommitParam { suggest_commitTime = float.MinValue, bug_commitTime = float.MinValue };

        /// <summary>
        /// Returns a new filtered list on every call, so changing it does not affect the stored
        /// configuration.
        /// </summary>
        public List<SuggestData> GetSuggestList(SuggestType suggestType)
        {
            List<SuggestData> list = new List<SuggestData>();
            for (int i = 0; i < mSuggestList.Count; i++)
            {
                if (mSuggestList[i].suggestType == suggestType)
                {
                    list.Add(mSuggestList[i]);
                }
            }
            return list;
        }

        public void CommitSuggestion(SuggestType suggestType, List<uint> commitList, string suggestContent)
        {
            // The duplicate check runs first, so repeated text stays refused even after the
            // interval has passed.
            bool hadCommit = CheckCommitSameContent(suggestContent);
            if (hadCommit)
            {
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(UIStringHelper.GetUIStringInfo(532));
                return;
            }

            bool canCommit = CheckCanCommit_IntervalTime(suggestType);
            if (!canCommit)
            {
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(string.Format(UIStringHelper.GetUIStringInfo(554), CommitIntervalTime));
                return;
            }
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(ClientProtocol.CommitSuggestion, new object[] { suggestType, commitList, suggestContent });

            // The time and the text are recorded only after sending.
            SaveCommitTime(suggestType);
            SaveCommittedString(suggestContent);
        }

        public void RequestSuggestionConfig()
        {
            // requested turns true only when a configuration reply arrives, so each call made
            // before then sends another request.
            if (!requested)
            {
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(ClientProtocol.SuggestionConfigRequest, null);
            }
        }

        private bool CheckCanCommit_IntervalTime(SuggestType commitType)
        {
            if (commitType == SuggestType.Suggest)
            {
                // Example: last suggestion at 100 s, now 125 s gives 25, which is not above 30, so
                // it is refused; at 131 s it is allowed. Exactly 30 is refused. Types other than
                // Suggest and Bug are never limited.
                if (Time.timeSinceLevelLoad - mLastCommitTime.suggest_commitTime <= CommitIntervalTime)
                {
                    return false;
                }
            }
            else if (commitType == SuggestType.Bug)
            {
                if (Time.timeSinceLevelLoad - mLastCommitTime.bug_commitTime <= CommitIntervalTime)
                {
                    return false;
                }
            }
            return true;
        }

        private void SaveCommitTime(SuggestType commitType)
        {
            if (commitType == SuggestType.Suggest)
            {
                mLastCommitTime.suggest_commitTime = Time.timeSinceLevelLoad;
            }
            else if (commitType == SuggestType.Bug)
            {
                mLastCommitTime.bug_commitTime = Time.timeSinceLevelLoad;
            }
        }

        private bool CheckCommitSameContent(string commitContent)
        {
            if (mCommittedStringList.Contains(commitContent))
            {
                return true;
            }
            return false;
        }

        private void SaveCommittedString(string commitContent)
        {
            // Null or empty text is not stored, so it never blocks a later commit.
            if (string.IsNullOrEmpty(commitContent))
            {
                return;
            }

            if (!mCommittedStringList.Contains(commitContent))
            {
                mCommittedStringList.Add(commitContent);
            }
        }

        bool requested = false;
        /// <summary>
        /// A null list is ignored; otherwise the configuration is replaced, marked as received, and
        /// the UI is notified with no payload.
        /// </summary>
        internal void OnServerNotifyConfigsUpdate(List<SuggestData> list)
        {
            if (list == null)
            {
                return;
            }

            requested = true;

            mSuggestList.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                mSuggestList.Add(list[i]);
            }

            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifySuggestDataUpdated, null);
        }

        public TSimpleNotifier<bool> HasNewNotice
        {
            get
            {
                return mHasNewNotice;
            }
        }

        List<QuestionRecordParam> mQuestionRecordList = new List<QuestionRecordParam>();

        /// <summary>
        /// Only the first call sends; later refreshes go through RequestQuestionHistory directly or
        /// through OnNotifyNewNotice.
        /// </summary>
        public void FirstRequestQuestionHistory()
        {
            if (!requestedQH)
            {
                requestedQH = true;
                RequestQuestionHistory();
            }
        }

        public void RequestQuestionHistory()
        {
            TSingleton<NetManager>.GetInstance().SendToServerChatProtcal(ClientProtocol.ReqQuestionHistory, new object[] { null });
        }

        public QuestionRecordParam[] GetQuestionRecords()
        {
            // Returns a copy, so callers cannot change the stored records.
            QuestionRecordParam[] ret = new QuestionRecordParam[mQuestionRecordList.Count];
            mQuestionRecordList.CopyTo(ret);

            return ret;
        }

        public void MarkNoticeAsRead()
        {
            mHasNewNotice.Value = false;
        }

        bool requestedQH = false;
        internal void OnNotifyNewNotice()
        {
            mHasNewNotice.Value = true;

            // 收到更新通知，重新请求历史记录
            RequestQuestionHistory();
        }
        /// <summary>
        /// A null list keeps the previous records; otherwise they are replaced.
        /// </summary>
        internal void OnNotifyQuestionHistory(List<QuestionRecordParam> recordList)
        {
            if (recordList == null)
            {
                return;
            }

            mQuestionRecordList.Clear();

            for (int i = 0; i < recordList.Count; i++)
            {
                mQuestionRecordList.Add(recordList[i]);
            }
        }

        public void Dispose()
        {
            mSuggestList.Clear();
            mCommittedStringList.Clear();
            mQuestionRecordList.Clear();
        }
    }

}
