/*
 * Static store of the client's combat and input options, read by other code through its public
 * fields. The fields keep their initial values until SystemDefaultSetting runs. That method reads
 * each stored setting from SystemSettingManager and treats a value above 0 as on, except for the
 * hit-and-run switch, which is inverted. It also writes two flags into GlobalDefine and pushes the
 * joystick setting to the ExactJoyStickFuncs callback.
 */
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
	public static class DefaultSettingDefine
	{
		/// <summary>
		/// Values of SkillOpType, the skill operation setting. This client never sets it, so it stays
		/// 0 and is below Skill_4.
		/// </summary>
		public static class SkillOp
		{
			public const int Skill_4 = 4;
		}

		/// <summary>
		/// Values of AttackStateType, which the server sets for a match: 1 is the mode in which heroes
		/// move while they attack (AttackStateType.HEROMOBILE), where moving comes first.
		/// </summary>
		public static class AttackType
		{
			public const int Attack_MissFirst = 1;
		}

		/// <summary>
		/// This is on by default, and SystemDefaultSetting sets it to the opposite of the
		/// HitAndRunSwitch setting.
		/// </summary>
		public static bool DefaultSetting_IsMoveAttack = true;

		/// <summary>
		/// Degrees of move-attack angle; after SystemDefaultSetting this holds 360.
		/// </summary>
		public static int DefaultSetting_IsMoveAttackAngle = 360;

		public static bool IsAutoLockHero = true;

		public static bool IsAutoLearnSkill;

		public static bool IsAutoBuyEquip;

		public static bool IsSkillCancelEx;

		/// <summary>
		/// Holds the raw SkillCancelArea setting value, without any conversion to a flag.
		/// </summary>
		public static float SkillCancelArea;

		public static int SkillOpType;

		public static bool IsDirectionTouch;

		public static int AttackStateType;

		/// <summary>
		/// Callback that receives the joystick setting; SettingExactJoyStick does nothing while no
		/// callback is set.
		/// </summary>
		public static ExactJoyStickFunc ExactJoyStickFuncs;

		public static float ViewSensValue = 0.5f;

		public static bool AlwaysHP;

		public static bool LessHpSelectMode = true;

		/// <summary>
		/// Casting the stored float to int truncates it, so 2.7 reaches the callback as 2.
		/// </summary>
		public static void SettingExactJoyStick()
		{
			float exactJoystickValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.ExactJoystick);
			if (DefaultSettingDefine.ExactJoyStickFuncs != null)
			{
				DefaultSettingDefine.ExactJoyStickFuncs((int)exactJoystickValue);
			}
		}

		public static void SystemDefaultSetting()
		{
			float hitAndRunValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.HitAndRunSwitch);
			// The value is inverted: 1 turns move-attack off, while 0 or below leaves it on.
			DefaultSettingDefine.DefaultSetting_IsMoveAttack = ((hitAndRunValue > 0f) ? false : true);
			// The out argument writes the looked-up angle straight into the field, and a failed
			// lookup falls back to 90.
			bool angleLookupFailed = !TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_MOVE_ATTACK_ANGLE, out DefaultSettingDefine.DefaultSetting_IsMoveAttackAngle);
			if (angleLookupFailed)
			{
				DefaultSettingDefine.DefaultSetting_IsMoveAttackAngle = 90;
			}
			// Whatever the lookup or fallback produced, the field holds 360 after this line.
			DefaultSettingDefine.DefaultSetting_IsMoveAttackAngle = 360;
			float autoLearnSkillValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.AutoLearnSkill);
			DefaultSettingDefine.IsAutoLearnSkill = ((autoLearnSkillValue > 0f) ? true : false);
			float autoBuyEquipValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.AutoBuyEquip);
			DefaultSettingDefine.IsAutoBuyEquip = ((autoBuyEquipValue > 0f) ? true : false);
			// This option is always set false here and is not taken from the stored settings.
			DefaultSettingDefine.IsSkillCancelEx = false;
			DefaultSettingDefine.SkillCancelArea = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.SkillCancelArea);
			float directionTouchValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.DirectionTouch);
			DefaultSettingDefine.IsDirectionTouch = ((directionTouchValue > 0f) ? true : false);
			float autoLockHeroValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.AutoLockHero);
			DefaultSettingDefine.IsAutoLockHero = ((autoLockHeroValue > 0f) ? true : false);
			float intelligentUseSkillValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.IntelligentUseSkill);
			// The two intelligent-skill options are stored in GlobalDefine rather than in this
			// class.
			GlobalDefine.IntelligentUseSkill = ((intelligentUseSkillValue > 0f) ? true : false);
			float priorHeroValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.IntelligentUseSkillPriorHero);
			GlobalDefine.IntelligentUseSkillPriorHero = ((priorHeroValue > 0f) ? true : false);
			float lessHpSelectValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.LessHpSelectMode);
			DefaultSettingDefine.LessHpSelectMode = ((lessHpSelectValue > 0f) ? true : false);
			// The callback fires during this pass, so a callback set later receives nothing until
			// SettingExactJoyStick is called again.
			DefaultSettingDefine.SettingExactJoyStick();
			// This replaces the 0.5 initial value with whatever the setting holds.
			DefaultSettingDefine.ViewSensValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.ViewSensValue);
			float alwaysHpValue = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue(selneRo.GameLogic.Others.SettingDefine.AlwaysHP);
			DefaultSettingDefine.AlwaysHP = ((alwaysHpValue > 0f) ? true : false);
		}
	}
}
