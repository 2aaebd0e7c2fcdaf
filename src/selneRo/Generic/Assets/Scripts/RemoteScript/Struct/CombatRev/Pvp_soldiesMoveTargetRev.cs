/*
 * Turns a server order to move a soldier into local actor events. Read decodes a role id, a target
 * x and z, the mover's current x and z when the message carries them, and an optional path-mode
 * byte. Invoke finds the character and raises a change-action request marked as coming from the
 * server. It then raises a set-move-target event with the target point, the current point and an
 * A* flag. Read and Invoke apply the same recording-version test, so they agree on whether cx and
 * cz were sent.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.OB;
using xGameUtility;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class Pvp_soldiesMoveTargetRev : AutoIReceriver<Pvp_soldiesMoveTargetRev>
    {
        int roleID;
        int tx;
        int tz;
        int cx;
        int cz;
        byte type;


        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The role id is an unsigned 16-bit value from 0 to 65535. The coordinates after
                // it are signed shorts.
                roleID = mRev.ReadUnShort();

                tx = mRev.ReadShort();
                tz = mRev.ReadShort();



                // During recording playback, the current-position pair is present only when the
                // recording version compares greater than 2000200. In live play it is always read.
                if (OBRecordSystem.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
                {
                    int recordVersion = OBRecordSystem.GetInstance().CurrentRecordVersion();
                    if (OBRecordSystem.VersionCompare(recordVersion, 2000200) > 0)
                    {
                        cx = mRev.ReadShort();
                        cz = mRev.ReadShort();
                    }
                }
                else
                {
                    cx = mRev.ReadShort();
                    cz = mRev.ReadShort();
                }

                // The mode defaults to 1, the path-finding case. It is replaced only when
                // CheckEnded(1) returns true and one more byte is read.
                type = (byte)1;//0:只走到这个位置就停止不用寻路,1同时使用寻路
                if (mRev.CheckEnded(1))
                {
                    type = mRev.ReadByte();
                }
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(roleID);
            if (null == charactor)
                return;
            ChangeActionArgs changeArgs = TEventArgs<ChangeActionArgs>.AutoCreate();
            changeArgs.actionStatus = 1;
            changeArgs.source = selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM.RequestSource.RS_SERVER;

            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, charactor, changeArgs);

            SetMoveTargetEvent evt = TEventArgs<SetMoveTargetEvent>.AutoCreate();
            evt.InstanceID = roleID;
            evt.EnableMove = true;
            if (type == (byte)1)
                evt.AStar = true;
            else
                evt.AStar = false;
   
            // With ClientReverseZ the target z is negated, so tx 12 and tz 5 become (12, 0, -5).
            // Target coordinates are used as whole units, unlike the current position below.
            if (GameConfigMgr.GetInstance().ClientReverseZ)
            {
                evt.pos = new Vector3(tx, 0, -tz);
            }
            else
            {
                evt.pos = new Vector3(tx, 0, tz);
            }

            if (OBRecordSystem.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
            {
                int recordVersion = OBRecordSystem.GetInstance().CurrentRecordVersion();
                if (OBRecordSystem.VersionCompare(recordVersion, 2000200) > 0)
                {
                    // The current position arrives scaled by 100, so cx 1250 and cz -300 give
                    // (12.5, 0, -3).
                    evt.curPos = new Vector3(cx / 100f, 0, cz / 100f);
                }
                else
                {
                    // Older recordings carry no current position, so the character's own logic
                    // position is used instead.
                    charactor.GetLogicPosition(out evt.curPos);
                }
            }
            else
            {
                evt.curPos = new Vector3(cx / 100f, 0, cz / 100f);
            }

            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_SET_MOVE_TARGET, charactor, evt);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
