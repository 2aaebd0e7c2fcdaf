/*
 * Forwards a mini-map warning position to the UI. Read takes two floats, a type byte and, when
 * CheckEnded(1) allows it, a team byte, and packs them into a MiniMapWarnData. Invoke raises
 * UILogicEvent_NotifyMiniMapWarn with that data only when the team id is above zero.
 */
using System;

using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;

using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using selneRo.GameLogic.UILogic;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Value type carrying a warning position, its AlarmType and a team id; the int type is cast
    /// straight to AlarmType with no range check.
    /// </summary>
    public struct MiniMapWarnData
    {
        public float x;
        public float y;
        public AlarmType type;
        public int teamID;

        /// <summary>
        /// The three-argument form leaves teamID at 0.
        /// </summary>
        public MiniMapWarnData(float fx, float fy, int mType)
        {
            this.x = fx;
            this.y = fy;
            this.type = (AlarmType)mType;
            teamID = 0;
        }

        public MiniMapWarnData(float fx, float fy, int mType, int teamId)
        {
            this.x = fx;
            this.y = fy;
            this.type = (AlarmType)mType;
            this.teamID = teamId;
        }
    }

    class PvpMiniMapWarnPosRev : IReceriver
    {
        float x;
        float y;
        byte byteType;
        int teamId;

        MiniMapWarnData warnData;

        public PvpMiniMapWarnPosRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                x = bev.ReadFloat();
                y = bev.ReadFloat();
                byteType = bev.ReadByte();
                // When CheckEnded(1) is true a trailing team byte is read; otherwise teamId
                // becomes 0.
                if (bev.CheckEnded(1))
                {
                    teamId = bev.ReadByte();
                }
                else
                {
                    teamId = 0;
                }
                warnData = new MiniMapWarnData(x, y, byteType, teamId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // A teamId of 0, including a body without the team byte, raises no UI event, so the
            // data built in Read is not used.
            if (teamId > 0)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMiniMapWarn, warnData);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
