/*
 * Builds a message carrying an actor ID, a skill effect ID, an x/z position and a rotation. Init
 * accepts it only when the actor exists and is the main hero or is owned by the main hero. When
 * the client reverses the Z axis, Init mirrors the rotation. Write then sends the five values as a
 * short, an int and three floats.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class HeroFlashSend : AutoISender<HeroFlashSend>
    {
        short actorid;
        int skilleffectid;
        float posx;
        float posz;
        float rotation;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(actorid);
                send.WriteInt(skilleffectid);
                send.WriteFloat(posx);
                send.WriteFloat(posz);
                send.WriteFloat(rotation);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 5)
            {
                return false;
            }

            actorid = (short)datas[0];


            DynamicCharactor oUnit = DynamicCharactorMgr.GetInstance().FindCharactor(actorid);
            // Rejects unknown actors and any actor that is neither the main hero nor owned by it;
            // actorid has already been overwritten at this point, even when this check fails.
            if (oUnit == null || (oUnit.InstanceID != TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID() &&
                oUnit.OwnerID != TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID()))
            {
                return false;
            }


            skilleffectid = (int)datas[1];

            posx = (float)datas[2];
            posz = (float)datas[3];

            //【镜像问题】
            if (TSingleton<GameConfigMgr>.GetInstance().ClientReverseZ) {
                // Mirror case: a rotation of 30 becomes 180 - 30 = 150, and -90 becomes 270.
                // Otherwise the value is kept as given.
                rotation = 180 -(float)datas[4];
            }
            else { rotation = (float)datas[4]; }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
