/*
 * Serialises a skill cast: caster, skill, a 16-bit start point, the intended target, a float end
 * point, an angle and a press-state byte. Init converts the eleven arguments and, when
 * GameConfigMgr's ClientReverseZ is set, mirrors them on the z axis. Write emits them in
 * declaration order. ShouldSend passes only for the main hero or its master.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    /// <summary>
    /// 释放技能同步
    /// </summary>
    class PvpUseSkillSynSend : AutoISender<PvpUseSkillSynSend>, ISender
    {
        private int unitId;
        private int skillId;
        private Int16 x;
        private Int16 y;
        private Int16 z;
        private int targetID;
        private float xTarget;
        private float yTarget;
        private float zTarget;
        private float tAngles;
        private byte requestState;
        

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 角色id
                send.WriteInt(unitId);

                // 技能id
                send.WriteInt(skillId);

                // 起点x
                send.WriteShort(x);

                // 起点y
                send.WriteShort(y);

                // 起点z
                send.WriteShort(z);

                // 预计目标对象
                send.WriteInt(targetID);

                // x终点
                send.WriteFloat(xTarget);

                // y终点
                send.WriteFloat(yTarget);

                // z终点
                send.WriteFloat(zTarget);

                // 角度
                send.WriteFloat(tAngles);

                // 0是pressDown, 1是pressUp
                send.WriteByte(requestState);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 11)
            {
                return false;
            }

            unitId = (int)datas[0];
            skillId = (int)datas[1];

            // Start coordinates arrive as boxed ints and are narrowed to 16 bits, so values
            // outside -32768..32767 wrap.
            x = (Int16)(int)datas[2];
            y = (Int16)(int)datas[3];

            // 测试为了和服务器一致在z方向做了镜像处理
            if (GameConfigMgr.GetInstance().ClientReverseZ)
            {
                // Mirroring negates the start z, so 12 is sent as -12.
                z = (Int16)(-(int)datas[4]);
            }
            else
            {
                z = (Int16)(int)datas[4];
            }

            targetID = (int)datas[5];

            // Slots 6 to 9 must be boxed floats; a boxed int or double throws InvalidCastException
            // on unboxing.
            xTarget = (float)datas[6];
            yTarget = (float)datas[7];

            if (GameConfigMgr.GetInstance().ClientReverseZ)
            {
                zTarget = -(float)datas[8];
                // Mirroring negates the end z and reflects the angle as 180 minus the value, so 30
                // is sent as 150 and -10 as 190.
                tAngles = 180.0f - (float)datas[9];
            }
            else
            {
                zTarget = (float)datas[8];
                tAngles = (float)datas[9];    
            }

            // Written as 0 for press down and 1 for press up; datas[10] must be a boxed int.
            requestState = (byte)(int)datas[10];

            return true;

        }


        /**
         * 技能请求数据同步，只是主控才发送
         */
        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 11)
            {
                return false;
            }

            int roleId = (int)datas[0];

            if (roleId == xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() || roleId==xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID())
            {
                return true;
            }

            return false;
        }
    }
}
