/*
 * Tracks abnormal actions per character instance ID and drives their lifetime. RequestAddAbnormal
 * builds an action from the abnormal arguments, places it in a pending map, and runs SetContext,
 * Enter and SetParam on it. FixedUpdate ticks every active action and then merges the pending map
 * into the active map. A new action therefore reaches Update and HaveAbnormal only after the next
 * FixedUpdate. Update ticks active actions and removes any that stop running or whose character is
 * dead, raising a removal event and calling Exit then Dispose. A Lua package loaded at
 * construction answers whether an abnormal skill is interrupted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
	public class AbnormalManager : TSingleton<AbnormalManager>, IDisposable
	{
		/// <summary>
		/// If this is null, GetAbnormalSkillIsInterrupt answers true without touching Lua.
		/// </summary>
		private xGameLuaMgr m_LuaState = null;

		/// <summary>
		/// Active actions per character instance ID; Update, FixedUpdate, HaveAbnormal and the base
		/// action's Exit all depend on this map.
		/// </summary>
		private Dictionary<int, List<AbnormalActionBase>> m_dicAbnormals = new Dictionary<int, List<AbnormalActionBase>>();

		/// <summary>
		/// Pending actions added by RequestAddAbnormal, which FixedUpdate copies into the active
		/// map. When a key is new there, the active map takes this same list object, so later
		/// removals from it show in both maps.
		/// </summary>
		private Dictionary<int, List<AbnormalActionBase>> m_dicAbnormal = new Dictionary<int, List<AbnormalActionBase>>();

		/// <summary>
		/// Scratch list filled and emptied within each character's pass in Update, so actions are
		/// not removed from a list while it is walked by index.
		/// </summary>
		private List<AbnormalActionBase> m_removeList = new List<AbnormalActionBase>();

		public AbnormalManager()
		{
			m_LuaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("AbnormalSkillProcess");
		}


		/// <summary>
		/// 保存
		/// </summary>
		/// <param name="bw">用于本地存储的二进制writer</param>
		public void Save(BinaryWriter bw)
		{

		}

		/// <summary>
		/// 加载
		/// </summary>
		/// <param name="br">用于本地存储的二进制reader</param>
		/// <returns>是否加载成功</returns>
		public bool Load(BinaryReader br)
		{
			// Loading only clears the active map through Dispose and does not read from the
			// reader; the result is false only if that clearing throws.
			bool bResult = false;
			try
			{
				Dispose();
				bResult = true;
			}
			catch (Exception e)
			{
				DevDebug.LogError(String.Format("BattlePlayerBagManager Load error {0}", e.ToString()));
				bResult = false;
			}
			return bResult;
		}
		/// <summary>
		/// 异常技能打断逻辑
		/// </summary>
		public bool GetAbnormalSkillIsInterrupt(int heroid, int index, int effecttype)
		{
			if (null == m_LuaState)
			{
				return true;
			}

			bool bResult = true;
			try
			{
				m_LuaState.GetGlobal("GetAbnormalSkillIsInterrupt");
				m_LuaState.PushInteger(heroid);
				// The index is shifted down by five before it is pushed: index 6 becomes 1, index
				// 8 becomes 3.
				m_LuaState.PushInteger(index - 6 + 1);
				m_LuaState.PushInteger(effecttype);
				// The answer is true only when the value at stack slot 1 converts to the string
				// "1"; any exception also yields true.
				bResult = m_LuaState.ToString(1).Equals("1");
				m_LuaState.Pop(1);
			}
			catch (Exception e)
			{
				DevDebug.LogError(string.Format("Fail to get rank reward data : {0}", e));
				return true;
			}
			return bResult;
		}

		/// <summary>
		/// 终止所有
		/// </summary>
		public void EndAll()
		{
			// Each action's Exit runs, but the actions stay in their lists.
			foreach (var dic in m_dicAbnormals)
			{
				for (int i = 0; i < dic.Value.Count; i++)
				{
					dic.Value[i].Exit();
				}
			}
		}

		/// <summary>
		/// 清理数据管理器中的所有异常数据.
		/// </summary>
		public void Dispose()
		{
			// Only the active map is cleared; entries in the pending map are left as they are.
			foreach (var dic in m_dicAbnormals)
			{
				for (int i = 0; i < dic.Value.Count; i++)
				{
					dic.Value[i].Dispose();
				}
				dic.Value.Clear();
			}
			m_dicAbnormals.Clear();
		}
		/// <summary>
		/// 移除一个角色的异常数据(主要是角色死亡之后清空角色的异常列表)
		/// </summary>
		/// <param name="iCharactorInstanceID"></param>
		public void RemoveCharactor(int iCharactorInstanceID)
		{
			List<AbnormalActionBase> dataList = null;
			if (m_dicAbnormals.TryGetValue(iCharactorInstanceID, out dataList))
			{
				for (int i = 0; i < dataList.Count; i++)
				{
					dataList[i].Dispose();
				}
				dataList.Clear();
			}
			// Dictionary.Remove returns false for an absent key, so calling this for a character
			// without actions changes nothing.
			m_dicAbnormals.Remove(iCharactorInstanceID);
		}

		/// <summary>
		/// 每帧更新.
		/// </summary>
		internal void Update(float fElpaseTime)
		{    
		
			foreach (KeyValuePair<int, List<AbnormalActionBase>> dic in m_dicAbnormals)
			{
				// A character that cannot be found is skipped, and its actions stay in the map
				// without being ticked.
				DynamicCharactor context = DynamicCharactorMgr.GetInstance().FindCharactor(dic.Key);
				if (context == null)
				{
					continue;
				}
				for (int i = 0; i < dic.Value.Count; ++i)
				{
					// An action leaves when its Update returns anything other than Running, or
					// when its character is dead even though the action is still running.
					if (dic.Value[i].Update(fElpaseTime) != EBehaviourState.Running 
						|| !context.Alive.Value)
					{
						lock (m_removeList)
						{
							m_removeList.Add(dic.Value[i]);
						}
					}
				}

				lock (m_removeList)
				{
					// Removing from the list before Exit matters. The base Exit calls
					// HaveAbnormal, which then counts the list without this action and can set the
					// character's flags back when it was the last one. The removal event goes out
					// before Exit and Dispose.
					for (int i = 0; i < m_removeList.Count; ++i)
					{
						dic.Value.Remove(m_removeList[i]);
						LevelEventManager.GetInstance()
									.RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REMOVE_ABNORMAL, context, m_removeList[i].GetArgs());
						m_removeList[i].Exit();
						m_removeList[i].Dispose();
					}
				}
				// Cleared after each character so the next character's pass starts empty.
				m_removeList.Clear();
				
			}
		}


		/// <summary>
		/// 每帧更新
		/// </summary>
		/// <param name="fElapseTime"></param>
		internal void FixedUpdate(float fElapseTime)
		{
            if (m_dicAbnormals == null)
            {
                return;
            }
      
            // The lock covers only the ticking; the merge below runs outside it.
            lock (m_dicAbnormals)
            {
                foreach (KeyValuePair<int, List<AbnormalActionBase>> dic in m_dicAbnormals)
                {
                    if (dic.Value == null)
                    {
                        continue;
                    }
                    for (int i = 0; i < dic.Value.Count; ++i)
                    {
                        if (dic.Value[i] != null)
                        {
                            dic.Value[i].FixUpdate(fElapseTime);
                        }
                    }
                }
            }

            if (m_dicAbnormal != null)
            {
                foreach (KeyValuePair<int, List<AbnormalActionBase>> dic in m_dicAbnormal)
                {
                    if (dic.Value == null)
                    {
                        continue;
                    }

                    // A missing key takes the pending list object itself. An existing key gets
                    // each pending action not already present, so repeated merges add no
                    // duplicates.
                    if (!m_dicAbnormals.ContainsKey(dic.Key))
                    {
                        m_dicAbnormals.Add(dic.Key, dic.Value);
                    }
                    else
                    {
                        for (int i = 0; i < dic.Value.Count; ++i)
                        {
                            if (dic.Value[i] != null
                                && !m_dicAbnormals[dic.Key].Contains(dic.Value[i]))
                            {
                                m_dicAbnormals[dic.Key].Add(dic.Value[i]);
                            }
                        }
                    }
                }
            }
		}


		/// <summary>
		/// 添加一个DamageAction.
		/// </summary>
		/// <param name="actor">DamageAction的上下文.</param>
		/// <param name="arg">异常参数</param>
		/// <returns>创建是否成功.</returns>
		internal bool RequestAddAbnormal(DynamicCharactor actor, EventArgs arg)
		{

			// Anything other than AddAbnormalArgs, a null actor or a dead actor is rejected before
			// any action is created.
			AddAbnormalArgs args = arg as AddAbnormalArgs;
			if (args == null)
			{
				return false;
			}

			if (actor == null)
			{
				return false;
			}

			if (!actor.Alive.Value)
			{
				return false;
			}
			
			AbnormalActionDefine.AbnormalActionType type = _checkAddAbnormal(actor, arg);

			if (type == AbnormalActionDefine.AbnormalActionType.ABNORMAL_REPLACE)
			{
				if (!m_dicAbnormal.ContainsKey(actor.InstanceID))
				{
					m_dicAbnormal.Add(actor.InstanceID, new List<AbnormalActionBase>());
					AbnormalActionBase action = _CreateAction(args);
					if (action == null)
					{
						return false;
					}
					m_dicAbnormal[actor.InstanceID].Add(action);
					action.SetContext(actor);
					action.Enter(args);
					action.SetParam();
				}
				else
				{
					if (m_dicAbnormal[actor.InstanceID].Count > 0)
					{
						for (int i = 0; i < m_dicAbnormal[actor.InstanceID].Count; i++)
						{

							// The first pending action with the same instant effect type is passed
							// to RequestDelAbnormal before the new action is added.
							if (m_dicAbnormal[actor.InstanceID][i].GetArgs() != null
								&& m_dicAbnormal[actor.InstanceID][i].GetArgs().instEffect == args.instEffect)
							{

								RequestDelAbnormal(actor, m_dicAbnormal[actor.InstanceID][i]);
								break;
							}
						}

						AbnormalActionBase action = _CreateAction(args);
						m_dicAbnormal[actor.InstanceID].Add(action);
						action.SetContext(actor);
						action.Enter(args);
						action.SetParam();
					}
				}
			}
			else if (type == AbnormalActionDefine.AbnormalActionType.ABNORMAL_OVERLAY)
			{
				if (!m_dicAbnormal.ContainsKey(actor.InstanceID))
				{
					m_dicAbnormal.Add(actor.InstanceID, new List<AbnormalActionBase>());
					AbnormalActionBase action = _CreateAction(args);
					if (action == null)
					{
						DevDebug.LogError(string.Format(" The Abnormal {0} error", args.instEffect));
						return false;
					}
					// The action is stored before SetContext and Enter. SetContext must come
					// before Enter, because Enter returns false without a context, and SetParam
					// runs last.
					m_dicAbnormal[actor.InstanceID].Add(action);
					action.SetContext(actor);
					action.Enter(args);
					action.SetParam();
				}
				else
				{
					// A character that already has pending actions gets the new one appended, so
					// several abnormals can stack.
					AbnormalActionBase action = _CreateAction(args);
					if (action == null)
					{
						DevDebug.LogError(string.Format(" The Abnormal {0} error", args.instEffect));
						return false;
					}
					m_dicAbnormal[actor.InstanceID].Add(action);
					action.SetContext(actor);
					action.Enter(args);
					action.SetParam();
				}
			}
			else if (type == 0)
			{
				// Type 0 accepts the action only when the character has no pending list yet;
				// otherwise the request fails.
				if (!m_dicAbnormal.ContainsKey(actor.InstanceID))
				{
					m_dicAbnormal.Add(actor.InstanceID, new List<AbnormalActionBase>());
					AbnormalActionBase action = _CreateAction(args);
					if (action == null)
					{
						DevDebug.LogError(string.Format(" The Abnormal {0} error", args.instEffect));
						return false;
					}
					m_dicAbnormal[actor.InstanceID].Add(action);
					action.SetContext(actor);
					action.Enter(args);
					action.SetParam();
				}
				else
				{
					return false;
				}
			}
			else 
			{
				DevDebug.LogError(string.Format(" The AbnormalType {0} error", type));
				return false;
			}
			
			return true;
		}

		public bool HaveAbnormal(int instanceid)
		{
			// Only the active map is consulted, so an action still pending before the next
			// FixedUpdate is not counted.
			if (!m_dicAbnormals.ContainsKey(instanceid))
			{
				return false;
			}
			return m_dicAbnormals[instanceid].Count > 0 ? true : false;
		}


		internal bool HaveAbnormalWithEffectID(int instanceid, AbnormalActionDefine.AbnormalType type)
		{
			if (m_dicAbnormals==null)
			{
				return false;
			}
			if (m_dicAbnormals.ContainsKey(instanceid))
			{
				for (int i = 0; i < m_dicAbnormals[instanceid].Count; i++)
				{
					// Matches on the Abnormal type stored in each action's arguments; actions
					// whose arguments are null are skipped.
					if (m_dicAbnormals[instanceid][i].GetArgs() != null
						&& type == m_dicAbnormals[instanceid][i].GetArgs().Abnormal)
					{
						return true;
					}
				}
			}           
			return false;
		}

		/// <summary>
		/// 移除一个Damageaction.
		/// </summary>
		/// <param name="actor">角色</param>
		/// <param name="arg">需要移除的异常</param>
		/// <returns>处理是否成功.</returns>
		internal bool RequestDelAbnormal(DynamicCharactor actor, AbnormalActionBase arg)
		{
			// Returns false only when either argument is null.
			if (actor == null ||  arg == null)
			{
				return false;
			}
			return true;
		}

		private AbnormalActionDefine.AbnormalActionType _checkAddAbnormal(DynamicCharactor actor, EventArgs arg)
		{
			// The loop returns at the first stored action whose pairing with the new type, looked
			// up in the AbnormalActionManger table by old and new abnormal type, gives 0, replace
			// or overlay. A replace pairing first passes the old action to RequestDelAbnormal.
			// Every path returns ABNORMAL_OVERLAY.
			if (!m_dicAbnormals.ContainsKey(actor.InstanceID))
			{
				return AbnormalActionDefine.AbnormalActionType.ABNORMAL_OVERLAY;
			}

			AddAbnormalArgs newArgs = arg as AddAbnormalArgs;
			if (m_dicAbnormals[actor.InstanceID].Count == 0)
			{
				return AbnormalActionDefine.AbnormalActionType.ABNORMAL_OVERLAY;
			}

			for (int i = 0; i < m_dicAbnormals[actor.InstanceID].Count; ++i)
			{
				AddAbnormalArgs oldArgs = m_dicAbnormals[actor.InstanceID][i].GetArgs();
				int oldType = (int)oldArgs.Abnormal;
				int newType = (int)newArgs.Abnormal;

				if (TSingleton<AbnormalActionManger>.GetInstance().GetState(oldType, newType) == 0)
				{
					return AbnormalActionDefine.AbnormalActionType.ABNORMAL_OVERLAY;
				}
				else if (TSingleton<AbnormalActionManger>.GetInstance().GetState(oldType, newType) == AbnormalActionDefine.AbnormalActionType.ABNORMAL_REPLACE)
				{
					RequestDelAbnormal(actor, m_dicAbnormals[actor.InstanceID][i]);
					return AbnormalActionDefine.AbnormalActionType.ABNORMAL_OVERLAY;
				}
				else if (TSingleton<AbnormalActionManger>.GetInstance().GetState(oldType, newType) == AbnormalActionDefine.AbnormalActionType.ABNORMAL_OVERLAY)
				{
					return AbnormalActionDefine.AbnormalActionType.ABNORMAL_OVERLAY;
				}
			}
			return AbnormalActionDefine.AbnormalActionType.ABNORMAL_OVERLAY;
		}

		private bool _findDamageevents(int id,out AddAbnormalArgs args)
		{
		    DynamicCharactor context = DynamicCharactorMgr.GetInstance().FindCharactor(id);
		    if (context == null)
		    {
		        args = null;
		        return false;
		    }

			if (m_dicAbnormals.ContainsKey(context.InstanceID))
			{
			}

		    args = null;
		    return false;
		}

		private void _AttackState(object sender, EventArgs e)
		{
			DamageInfo args = e as DamageInfo;
			DynamicCharactor context = sender as DynamicCharactor;
			if (args == null || context == null)
			{
				return;
			}
		}


		private AbnormalActionBase _CreateAction(AddAbnormalArgs arg)
		{
			// Checks run in order and the first match decides. Most test instEffect and three test
			// buffEffect, so arguments whose instEffect matches an earlier check are never tested
			// on buffEffect. An unmatched combination yields null.
			if (arg.instEffect == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EBUFF_INST_HITBACK)
			{
				return new HitBackAction();
			}
			else if (arg.instEffect == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EBUFF_INST_HITDOWN)
			{
				return new HitDownAction();
			}
			else if (arg.instEffect == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EINST_CATCHHERO)
			{
				return new CatchHeroAction();
			}
			else if (arg.instEffect == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EINST_CLONE)
			{
				return new SpriteAction();
			}
			else if ((int)arg.instEffect == 21202)
			{
				return new TeleAttackAction();
			}
			else if (arg.instEffect == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EINST_STIFFTELEPORT)
			{
				return new TelePortAction();
			}
            else if (arg.instEffect == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EINST_TRANS)
			{
				return new TransAction();
			}
            else if (arg.instEffect == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.ESKILL_USEDIASKILL)
            {
                return new AbnormalSkillAction();
            }
            else if (arg.instEffect == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EINST_EXCHANGEPOSTION)
            {
                return new ExchangePosAction();
            }
			else if (arg.buffEffect == xGameData.SkillEffect.SkillEffectDataDefine.EBuffEffectType.EBUFF_TYPE_GRIDDY)
			{
				return new GriddyHeroAction();
			}

			else if (arg.buffEffect == xGameData.SkillEffect.SkillEffectDataDefine.EBuffEffectType.EBUFF_TYPE_TERRIFY)
			{
				return new TerrifyAction();
			}
			else if (arg.buffEffect == xGameData.SkillEffect.SkillEffectDataDefine.EBuffEffectType.EBUFF_TYPE_LETHARGY)
			{
				return new LethargyAction();
			}
			else if ((int)arg.instEffect == 21103)
			{
				return new RotationDamageAction();
			}
            else if (arg.instEffect == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EBUFF_INST_HITFLY)
            {
                return new HitflyAction();
            }
			return null;
		}
	}
}
