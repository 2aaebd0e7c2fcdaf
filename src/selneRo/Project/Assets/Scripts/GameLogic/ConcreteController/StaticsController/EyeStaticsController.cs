/*
 * Switches the eye child objects of a pylon-eye character between their normal and "_show"
 * variants. Attaching a context looks up the named children and, for a PYLON_EYE with an eye mesh
 * outside observer mode, attaches a CameraVisible component and subscribes to HP and visibility
 * changes. An HP change that leaves HP below maximum starts a 1.5 countdown; Update swaps the team
 * or enemy eye to its "_show" child while the countdown runs and swaps back afterwards.
 * VisibleChange shows or hides the eyes of non-friendly characters.
 */
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor;
using xGameData.SkillEffect;
using xGameUtility;

using DynamicCharactor = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
	/// <summary>
	/// A separate pool, so recycled instances come back as EyeStaticsController rather than as the
	/// base type.
	/// </summary>
	internal class EyeStaticsControllerPool : TPoolClass<EyeStaticsController> { } 
	
	/// <summary>
	/// 脸部监视器
	/// </summary>
	public class EyeStaticsController : CharactorStaticController
	{
		private Transform m_eye = null;		
		private Transform m_eyeenemy = null;
		private Transform m_eyeenemy_show = null;
		private Transform m_eyeteam = null;
		private Transform m_eyeteam_show = null;
		/// <summary>
		/// Remaining highlight time, set to 1.5 by _HpChange and counted down by Update.
		/// </summary>
		private float m_Hpupdatetime = 0f;
		/// <summary>
		/// True while the "_show" children are active; keeps Update from toggling the objects again
		/// on every frame.
		/// </summary>
		private bool m_eyeshow = false; 
		
		/// <summary>
		/// Passes false to the base so the instance is not put into the base pool, then recycles it
		/// into this type's pool.
		/// </summary>
		public override void Dispose(bool bShouldRecycle)
		{
			base.Dispose(false);
			if(bShouldRecycle)
			{
				TPoolClass<EyeStaticsController>.Recycle(this);
			}
		}
		
		protected override void _OnSetContext(DynamicCharactor context)
		{
			base._OnSetContext(context);

			if(context == null)
			{
				return;
			}
			
			// Children are looked up by name on every attach, so a recycled controller never keeps
			// transforms from its previous character; children that are missing stay null and are
			// skipped later.
			m_eye = context.gameObject.transform.Find("eye");
			m_eyeenemy	 = context.gameObject.transform.Find("eye_red");
			m_eyeenemy_show = context.gameObject.transform.Find("eye_red01");
			m_eyeteam = context.gameObject.transform.Find("eye_blue");
			m_eyeteam_show = context.gameObject.transform.Find("eye_blue01");
			m_eyeshow = false;
			m_Hpupdatetime = 0f;
			
			if(context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.PYLON_EYE)
			{
				if(m_eye != null)
				{
					MeshRenderer _meshrender = m_eye.GetComponent<MeshRenderer>();

					if (_meshrender != null && !TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode)
					{
						CameraVisible _CameraVisible =
							_meshrender.gameObject.GetComponent<CameraVisible>();

						if (_CameraVisible == null)
						{
							_CameraVisible = _meshrender.gameObject.AddComponent<CameraVisible>();
						}

						_CameraVisible.Init(context, context.SimpleShadow);

						context.SetState(EActorStateCategory.EASC_FOG_INVISIBLE, false);
					
						context.DynamicData.AddDataChangeListener((int)CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_CUR_HP,this._HpChange);

						context.AddVisibleListener(VisibleChange);
						// Applies the hidden state immediately, as if visibility had just changed
						// from 0 to 1.
						VisibleChange(1, 0);
					}
				}
			}
		}
		
		/// <summary>
		/// Replaces the base Update without calling it, so this type never runs the
		/// HP/MP/XP/experience regen ticks.
		/// </summary>
		public override int Update(float fElpaseTime)
		{

			if(!CharactorHelper.IsValid(Context)) return 0;
			if(!Context.Alive.Value) return 0;
			
			m_Hpupdatetime -= fElpaseTime;
			
			// While the countdown runs, the "_show" child replaces the normal one once; enemy eyes
			// switch only when mVisibleMask is 0.
			if(m_Hpupdatetime > 0f)
			{
				if(m_eyeshow)
				{
					return 0;
				}
				
				//队内消失
				if (LevelInfoManager.IsFriend(Context.TeamID, TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID))
				{
					if(m_eyeteam_show != null)
					{
						m_eyeteam_show.gameObject.SetActive(true);
					}
					
					if(m_eyeteam != null)
					{
						m_eyeteam.gameObject.SetActive(false);
					}
				}
				else
				{

//权宜之计
					if(Context.mVisibleMask.Value == 0)
					{
					if(m_eyeenemy_show != null)
					{
						m_eyeenemy_show.gameObject.SetActive(true);
					}
					
					if(m_eyeenemy != null)
					{
						m_eyeenemy.gameObject.SetActive(false);
					}
					}
				}
				
				m_eyeshow = true;
			}
			else
			{
				// Once the countdown has run out, the swap is undone once and m_eyeshow is
				// cleared.
				if(!m_eyeshow)
				{
					return 0;
				}
				
				//队内显示
				if (LevelInfoManager.IsFriend(Context.TeamID, TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID))
				{
					if(m_eyeteam_show != null)
					{
						m_eyeteam_show.gameObject.SetActive(false);
					}
					
					if(m_eyeteam != null)
					{
						m_eyeteam.gameObject.SetActive(true);
					}
				}
				else
				{
//权宜之计					
					if(Context.mVisibleMask.Value == 0)
					{
					if(m_eyeenemy != null)
					{
						m_eyeenemy.gameObject.SetActive(true);
					}
					
					if(m_eyeenemy_show != null)
					{
						m_eyeenemy_show.gameObject.SetActive(false);
					}
					}
				}
				
				m_eyeshow = false;
			}
			
			return 0;
		}

		protected void _HpChange(int cur,int last)
		{
			if (!CharactorHelper.IsValid(Context))
				return;
			
			if(m_eye == null)
			{
				return;
			}
			
			int iMaxHp = 0;

			Context.DynamicData.GetValue(CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_FINAL_MAX_HP, out iMaxHp);

			// Any change that leaves HP below maximum, including a heal short of full, restarts
			// the countdown; reaching full HP leaves it running.
			if(iMaxHp > cur)
			{
				m_Hpupdatetime = 1.5f;
			}
		}
		
		protected override void _OnRemoveContext(DynamicCharactor context)
		{
			base._OnRemoveContext(context);

			// When called from the Context setter, Context still refers to the character being
			// removed, because the setter replaces m_context only afterwards.
			if(Context == null)
				return;
			
			Context.DynamicData.RemoveDataChangeListener((int)CharactorDynamicPropertyDefine.EDYNAMICPROPERTYDEFINE.EDPD_CUR_HP,this._HpChange);
			Context.RemoveVisibleListener(VisibleChange);
		}
		
		
		/// <summary>
		/// Acts only for characters that are not friends of the player team: a visibility value of
		/// 0 shows the eye and the normal enemy eye, and any other value hides all three.
		/// </summary>
		private void VisibleChange(int cur, int last)
		{
			if (!LevelInfoManager.IsFriend(Context.TeamID, TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID))
			{
				if(m_eye == null)
				{
					return;
				}
				
				if(cur == 0)
				{
					m_eye.gameObject.SetActive(true);

					if(m_eyeenemy != null)
					{
						m_eyeenemy.gameObject.SetActive(true);
					}
					
					if(m_eyeenemy_show != null)
					{
						m_eyeenemy_show.gameObject.SetActive(false);
					}
				}
				else
				{
					m_eye.gameObject.SetActive(false);

					if(m_eyeenemy != null)
					{
						m_eyeenemy.gameObject.SetActive(false);
					}
					
					if(m_eyeenemy_show != null)
					{
						m_eyeenemy_show.gameObject.SetActive(false);
					}
				}
			}
		}
		
	}
}
