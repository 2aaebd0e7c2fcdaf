/*
 * Overloads for spawning a DynamicCharactor, each filling in defaults and forwarding down to the
 * full overload. The full overload packs every argument into a CharactorCreateParam and passes it
 * by ref to the singleton CharactorCreatorFactory, which builds the character.
 */
#region Using Directives

using UnityEngine;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
    public class CharactorCreator
    {
        public DynamicCharactor CreateDynamicCharactor(int iRoleID, int InstaceID, int TeamID, Vector3 spawnPos,
            Vector3 spawnRot, object[] paramters)
        {
            // With no destination given, the destination defaults to (-1000, 0, 0). The chained
            // overload then adds an empty AI name, an attrParam of 0 and way 0.
            return CreateDynamicCharactor(iRoleID, InstaceID, TeamID, spawnPos, spawnRot, new Vector3(-1000, 0, 0),
                paramters);
        }

        public DynamicCharactor CreateDynamicCharactor(int iRoleID, int InstaceID, int TeamID, Vector3 spawnPos,
      Vector3 spawnRot, object[] paramters,int way)
        {
            // Same default destination as above, with an empty AI name and an attrParam of 0, but
            // it keeps the caller's way.
            return CreateDynamicCharactor(iRoleID, InstaceID, TeamID, spawnPos, spawnRot, new Vector3(-1000, 0, 0),
                paramters, string.Empty, 0.0F, way);
        }
        public DynamicCharactor CreateDynamicCharactor(int iRoleID, int InstaceID, int TeamID, Vector3 spawnPos,
            Vector3 spawnRot, Vector3 destPos, object[] paramters)
        {
            return CreateDynamicCharactor(iRoleID, InstaceID, TeamID, spawnPos, spawnRot, destPos, paramters,
                string.Empty);
        }

        public DynamicCharactor CreateDynamicCharactor(int iRoleID, int InstaceID, int TeamID, Vector3 spawnPos,
            Vector3 spawnRot, Vector3 destPos, object[] paramters, string strAIName)
        {
            // Callers that give an AI name get an attrParam of 0 and way 0.
            return CreateDynamicCharactor(iRoleID, InstaceID, TeamID, spawnPos, spawnRot, destPos, paramters, strAIName,
                0.0F, 0);
        }
        //way 用于多路的选择
        public DynamicCharactor CreateDynamicCharactor(int iRoleID, int InstaceID, int TeamID, Vector3 spawnPos,
			Vector3 spawnRot, Vector3 destPos, object[] paramters, string strAIName, float attrParam, int way = 0)
        {
            // Each argument is copied field by field, with no checks or changes, before the
            // factory call.
            selneRo.GameLogic.ConcreteCharactor.CharactorFactory.AbastructCharactorCreator.CharactorCreateParam param =
                new selneRo.GameLogic.ConcreteCharactor.CharactorFactory.AbastructCharactorCreator.CharactorCreateParam();
            param.RoleID = iRoleID;
            param.InstanceID = InstaceID;
            param.TeamID = TeamID;
            param.spawnPos = spawnPos;
            param.destPos = destPos;
            param.Paramters = paramters;
            param.strAIName = strAIName;
            param.attrParam = attrParam;
            param.spawnRot = spawnRot;
            param.way = way;
            // The parameter struct is passed by ref to the factory singleton, which returns the
            // created character.
            return xGameUtility.TSingleton<selneRo.GameLogic.ConcreteCharactor.CharactorFactory.CharactorCreatorFactory>.GetInstance().CreateCharactor(ref param);
        }
    }
}
