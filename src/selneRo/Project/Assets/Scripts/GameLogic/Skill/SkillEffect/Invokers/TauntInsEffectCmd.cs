/*
 * Walks the targets and builds a pooled taunt argument object for each living one, up to
 * MaxCounter targets, with its duration taken from ConsistTime. A missing raiser throws, an empty
 * target list returns false, and otherwise the base class result is returned.
 */
using System;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameData.SkillEffect;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
	internal class TauntInsEffectCmd : AutoSkillEffectInvokerCmd<TauntInsEffectCmd>
	{
		public TauntInsEffectCmd()
		{
		}

		protected override bool _ShouldInvoker(SkillEffectData data, SkillParam param)
		{
			return true;
		}

		protected override bool _CmplEffect(SkillEffectData data, SkillParam param)
		{
			if (null == param.raiser)
			{
				throw new ArgumentNullException("Need raise DynamicActor got null");
			}
			if (param.listTarget.Count <= 0)
			{
				return false;
			}
			int invokeCount = 0;
			for (int i = 0; i < param.listTarget.Count; i++)
			{
				// Dead targets are skipped and not counted; with a MaxCounter of 1 or below the
				// loop stops after the first living target.
				if (!param.listTarget[i].Alive.Value)
				{
					continue;
				}
				AddAbnormalArgs addAbnormalArgs = xGameUtility.TEventArgs<AddAbnormalArgs>.AutoCreate();
				addAbnormalArgs.instEffect = SkillEffectDataDefine.EInstEffectType.EIET_TYPE_TAUNT;
				addAbnormalArgs.fMaxTime = data.ConsistTime;
				invokeCount++;
				if (invokeCount >= data.MaxCounter)
				{
					break;
				}
			}
			return base._CmplEffect(data, param);
		}
	}
}
