/*
 * Packs a hero-selection request into four ints. ShouldSend passes only when the third argument
 * matches the local character id from UserData. Init copies hero id, slot and character id out of
 * the argument array and looks up a hero instance id. Write emits the four values in that order.
 * All three methods share the fields, so what Write sends is whatever the last successful Init
 * stored.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    /// <summary>
    /// 攻城战选择英雄
    /// </summary>
    class PvpSelectHeroSend : AutoISender<PvpSelectHeroSend>, ISender
    {
        private int mRoleId;
        private int mPos;
        private int mCharId;
        private int mHeroInsID;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 英雄id
                send.WriteInt(mRoleId);
               
                // 英雄位置
                send.WriteInt(mPos);
               
                // 角色id
                send.WriteInt(mCharId);
                
                // 实例id
                send.WriteInt(mHeroInsID);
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
            // With fewer than three arguments, every field stays untouched and Init reports
            // failure. Each element must be a boxed int, because unboxing with (int) throws
            // InvalidCastException for any other boxed type.
            if (datas.Length < 3)
            {
                return false;
            }

            // 英雄id
            mRoleId = (int)datas[0];

            // 选择英雄位置
            mPos = (int)datas[1];

            // 角色id
            mCharId = (int)datas[2];

            // 选择实例
            if (NearFieldManager.GetInstance().IsConnected())
            {
                // Only the first hero whose hero_id equals mRoleId is used; MoveNext returning
                // false means no hero matched.
                var enumer = UserData.GetInstance().FinderHeroByFun(hero => hero.hero_id == mRoleId);
                bool bMoveNext = enumer.MoveNext();
                if ( bMoveNext )
                {
                    mHeroInsID = (enumer.Current as Project.Assets.Scripts.DataManager.Char.CharHeroData).hero_instance_id;
                }
            }
            else
            {
                // Without a near-field connection the instance id goes out as -1.
                mHeroInsID = -1;
            }

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 3)
            {
                return false;
            }

            // 角色id
            int charId = (int)datas[2];
            // Messages for any other character id are dropped here, so only the local character's
            // selection is sent.
            if (charId != UserData.GetInstance().charId)
            {
                return false;
            }

            return true;
        }
    }
}
