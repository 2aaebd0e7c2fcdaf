/*
 * Event name constants for user data updates; each value equals its field name.
 */
using selneRo.DataManager.Talent;

namespace selneRo.Project.Assets.Scripts.DataManager
{
	public class UserDataEvent
	{
		public const string USER_DATA_UPDATECHARINFO ="USER_DATA_UPDATECHARINFO";
		public const string UPDATE_USER_HERO="UPDATE_USER_HERO";
		
        public const string UPDATE_ITEM="UPDATE_ITEM";
	}
}
