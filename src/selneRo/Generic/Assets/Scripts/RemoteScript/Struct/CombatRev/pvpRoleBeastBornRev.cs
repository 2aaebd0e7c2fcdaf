/*
 * Handles a server spawn notice for a unit that carries a master ID and a life value. Read decodes
 * the ids, team, position, master and life, with an optional finer x/z pair at the end. Invoke
 * looks up the role's static data in DynamicCharactorDataMgr to choose between two paths. PLAYER
 * data raises ELE_CHANGEMODEL_SYC; anything else is spawned through CharactorHelper and given its
 * life.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.GameLogic;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class pvpRoleBeastBornRev : AutoIReceriver<pvpRoleBeastBornRev>, selneRo.Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int mActorId;
        int mRoleId;
        int mTeamId;
        float mPostionx;
        float mPostiony;
        float mPostionz;
        int mMasterID;
        int mLife;
        public pvpRoleBeastBornRev()
        {
        }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                mActorId = mRev.ReadInt();
                mRoleId = mRev.ReadInt();
                mTeamId = mRev.ReadByte();
                // The position first arrives as three ints, which are stored as whole-number
                // floats.
                mPostionx = mRev.ReadInt();
                mPostiony = mRev.ReadInt();
                mPostionz = mRev.ReadInt();
                mMasterID = mRev.ReadInt();
                mLife = mRev.ReadInt();
                // When CheckEnded(4) returns true, two shorts divided by 100 replace x and z; for
                // example, 1250 becomes 12.5. The y value keeps its int value.
                if (mRev.CheckEnded(4))
                {
                    mPostionx = mRev.ReadShort() * 1.0f / 100;
                    mPostionz = mRev.ReadShort() * 1.0f / 100;
                }
            }
            catch (Exception ex)
            {
                selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            UnityEngine.Vector3 born = new UnityEngine.Vector3(mPostionx, mPostiony, mPostionz);
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData charactorData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(mRoleId);

            // For PLAYER role data nothing is spawned; the event carries the role, instance and
            // master ids, and handling stops here.
            if (charactorData != null && charactorData.RoleType == CharactorDataDefine.EACTORROLETYPE.PLAYER)
            {
                PvpChangeModelArgs args = TEventArgs<PvpChangeModelArgs>.AutoCreate();
                args.roleid = mRoleId;
                args.intanceid = mActorId;
                args.masterid = mMasterID;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CHANGEMODEL_SYC, null, args);
                return;
            }

            // The same position is passed for both position arguments of the spawn call.
            DynamicCharactor target = CharactorHelper.OnServerNotifySpawnBeastRole(mActorId, mRoleId, born, born, mTeamId, mMasterID);
            if (target != null)
            {
                // Life is divided by 1000 using integer division, so 2500 gives 2 and anything
                // under 1000 gives 0. MaxLife is then set to the same value.
                target.Life = mLife / 1000;
                target.MaxLife = target.Life;
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
