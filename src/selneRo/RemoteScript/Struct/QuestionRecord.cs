/*
 * Handles customer-support messages. QuestionNewReplyRev has no payload and only tells
 * UserSuggestSystem that a new notice arrived. QuestionRecordSend asks for the question history
 * with an empty payload. QuestionRecordRev turns that history into a flat list of question and
 * reply entries for UserSuggestSystem.
 */
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.UserSuggestSystem;
using System.Collections.Generic;
using System;


namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 客服到信
    /// </summary>
    class QuestionNewReplyRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<QuestionNewReplyRev>
    {
        public QuestionNewReplyRev() { }
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            // There is nothing to parse; the message itself is the notice.
            return true;
        }
        public void Invoke()
        {
            UserSuggestSystem.GetInstance().OnNotifyNewNotice();
        }
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 请求提问历史记录返回
    /// </summary>
    class QuestionRecordRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<QuestionRecordRev>
    {
        int mQuestionID;
        string mMyMessage;
        int mSendTime;
        string mReplyMessage;
        QuestionRecordParam mParam;
        /// <summary>
        /// Created once with the object, not on each Read; Invoke clears it after handing it over.
        /// </summary>
        List<QuestionRecordParam> mQuestionRecordList = new List<QuestionRecordParam>();
        
        public QuestionRecordRev() { }
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                int count = 0;
                // The record count is a short.
                count = mRev.ReadShort();                                   //消息累计个数

                for (int i = 0; i < count; i++)
                {
                    // The id and send time must be read to stay aligned with the stream, but only
                    // the two strings go into the list.
                    mQuestionID = mRev.ReadInt();
                    mMyMessage = mRev.ReadBString();                        //玩家提问
                    mSendTime = mRev.ReadInt();                             
                    mReplyMessage = mRev.ReadBString();                     //系统回复

                    // Each record adds its question and then its reply, skipping either one if it
                    // is null or empty. For example, count 2, with the first record having both
                    // and the second only a question, gives three entries.
                    if (!string.IsNullOrEmpty(mMyMessage))
                    {
                        mParam = new QuestionRecordParam()
                        {
                            recordType = RecordType.Question,
                            recordContent = mMyMessage,
                        };
                        mQuestionRecordList.Add(mParam);
                    }
                    if (!string.IsNullOrEmpty(mReplyMessage))
                    {
                        mParam = new QuestionRecordParam()
                        {
                            recordType = RecordType.Reply,
                            recordContent = mReplyMessage,
                        };
                        mQuestionRecordList.Add(mParam);
                    }
                }
            }
            catch (Exception exception)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }
        public void Invoke()
        {
            // The same list object is passed on and then cleared, so a handler that keeps the
            // reference later finds it empty.
            UserSuggestSystem.GetInstance().OnNotifyQuestionHistory(mQuestionRecordList);
            mQuestionRecordList.Clear();
        }
        public bool ShouldInvoke()
        {
            return true;
        }

    }
}

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 请求提问历史记录
    /// </summary>
    class QuestionRecordSend : Project.Assets.Scripts.RemoteScript.AutoISender<QuestionRecordSend>
    {
        public QuestionRecordSend() { }
        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            // No payload, because the request has no arguments.
            return true;
        }
        public bool ShouldSend(object[] datas)
        {
            return true;
        }
        public bool Init(object[] datas)
        {
            return true;
        }
    }
}
