/*
 * Sends one attribute change as three ints: actor instance id, attribute enum and value. They are
 * written in the same order Init reads them from the argument array.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class Pvp_HeroAttributeSynSend : AutoISender<Pvp_HeroAttributeSynSend>, ISender
    {
        private int actor_instanceId;
        private int attribute_enum;
        private int attribute_value;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 角色id
                send.WriteInt(actor_instanceId);

                // 属性id
                send.WriteInt(attribute_enum);

                // 属性值
                send.WriteInt(attribute_value);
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
            if (datas.Length < 3)
            {
                return false;
            }

            // 角色id
            actor_instanceId = (int)datas[0];
            attribute_enum = (int)datas[1];
            attribute_value = (int)datas[2];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            // There is no length or owner check here, so every call passes. Init is the only place
            // where fewer than three arguments are rejected, by returning false.
            return true;
        }
    }
}
