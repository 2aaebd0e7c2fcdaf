/*
 * Behaviour-tree action that asks the game to cast one of the character's skills, chosen by its
 * position in the character's skill list. NodeTask resolves the character on first use. It then
 * fills a SkillParam with the character's position as both source and target, and adjusts the
 * character's Skilltransform for some skill operation types. Finally it passes the team ID, skill
 * ID and parameters to UseHeroSkillHelper.RequestUseSkill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
	[xReactNode("使用技能行为")]
	[global::React.ReactNode]
	public  class UseSkillAction:BaseActorNode
	{
		[ReactVar]
		public int SkillIndex;
		[ReactVar]
		public bool UseDirection;
		[ReactVar]
		public float DirDistance=1;
		private HeroSkillModel model;
		/// <summary>
		/// Created once per node instance; each run overwrites its loc, Targetloc and raiser.
		/// </summary>
		private SkillParam param=SkillParam.AutoCreate();
		public UseSkillAction()
		{
			
		}

		public override IEnumerator<NodeResult> NodeTask()
		{
			if(m_actorID==0)
			{
				yield return NodeResult.Failure;
			}
			if(m_actor==null)
			{
				if(!_InitParam() )
				{
					this.enabled=false;
					yield return NodeResult.Failure;
				}
			}

			param.loc=	m_actor.transform.position;
			param.Targetloc=  param.loc;
			param.raiser=m_actor;
	        model=param.raiser.GetSkillModelByIndex(SkillIndex);
				if(model!=null&&model.Model.OprationType==SkillModelDefine.ESkillOperationType.SkillOp_locKeep_CancelHoming&&param.raiser.Skilltransform!=null)
				{
					
					if(UseDirection)
					{
					   if(DirDistance<1)
						{
							DirDistance=1;
						}
						// Places the skill marker DirDistance units ahead of the character. For
						// example, a character at (0,0,0) facing (0,0,1) with DirDistance 3 puts
						// it at (0,0,3). Values under 1 are raised to 1, and the raised value
						// stays in the field.
						m_actor.Skilltransform.position=m_actor.transform.forward*DirDistance+m_actor.transform.position;
					}
					else if(m_actor.CurrentEnemy!=null)
					{
						m_actor.Skilltransform.position=m_actor.CurrentEnemy.transform.position;
					}
				                                   
				}
				else if(model!=null)
				{
						if(model.Model.OprationType==SkillModelDefine.ESkillOperationType.SkillOp_Radiation||model.Model.OprationType==SkillModelDefine.ESkillOperationType.SkillOp_Homing)
						{
							
							if (param.raiser.Skilltransform != null&&UseDirection)
							{
								
								if(DirDistance<1)
								{
									DirDistance=1;
								}
								// For these operation types DirDistance, after the same clamp to
								// at least 1, becomes the marker's Y rotation in degrees.
								m_actor.Skilltransform.rotation=Quaternion.Euler(0, DirDistance, 0);
							}
						
						}
				}
			// A null model short-circuits to Failure without sending any request.
			bool ret=model!=null&&UseHeroSkillHelper.RequestUseSkill(m_actor.TeamID,model.Model.ID,param);
			yield return ret ? NodeResult.Success : NodeResult.Failure;
			
		}
		public override string ToString ()
		{
			return string.Format ("[Action] 请求使用英雄下标为 {0} 的技能 ", this.SkillIndex);
		}
		protected override bool _InitParam()
		{
			if(!base._InitParam())
			{
				return false;
			}
		
			IList<HeroSkillModel> list;
		
		    list=m_actor.GetSkillModelList();
		
			// This range check happens only when _InitParam runs, which is when m_actor is null.
			if(this.SkillIndex>=list.Count)
			{
				return false;
			}

			return true;
		}

	}
}
