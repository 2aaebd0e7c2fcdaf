/*
 * Prepares a PvE fight around hero id 214: it sets the combat map mode, puts that hero in the
 * first selected-hero slot, and creates it. It then re-initializes every skill button, skill
 * level-up and skill operate widget under "UI Root (2D)". Only after that does it raise the level
 * combat start event.
 */
using UnityEngine;
using xGameData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.UIScript;
using xGameUtility;

public class GuildCreator : MonoBehaviour
{
	void OnNotifyStartCreate()
	{
		TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.Pve;
		TSingleton<UserData>.GetInstance ().selectedheroList [0] = 214;
		
		GuideCharactorHelper.CreateHero( 214, 1, 1, 1, "214_Guilder" );
		
		// GameObject.Find returns null when no active object has this name. In that case no skill
		// widget is re-initialized, but the combat start event is still raised.
		GameObject uirot = GameObject.Find( "UI Root (2D)" );
		if( uirot != null ) 
		{
			SkillButtonController [] uiscs = uirot.GetComponentsInChildren< SkillButtonController >();
	
			foreach( SkillButtonController bsc in uiscs )
			{
				bsc.InitSkill();
			}
		
			BvSkillLevelUp [] blups = uirot.GetComponentsInChildren< BvSkillLevelUp >();
	
			foreach( BvSkillLevelUp blp in blups )
			{
				blp.InitSkill();
			}

			SkillButtonOperate [] ops = uirot.GetComponentsInChildren< SkillButtonOperate >();
	
			foreach( SkillButtonOperate bso in ops )
			{
				bso.InitSkill();
			}
		}

		// This is raised last, so level listeners react only after the hero has been created and
		// the skill widgets have been initialized.
		TSingleton< LevelEventManager >.GetInstance().RaiseEvent( "level_event_combat_start", null, null );
	}
}
