/*
 * Drives a networked charactor toward destinations delivered by SetMoveTargetEvent, in one of two
 * modes. In A* mode, _OnSetDestEvent corrects drift and asks Pathfinder for waypoints, which
 * Update follows each frame. In direct mode, the charactor turns toward the target and runs
 * forward for a 2-second window. While the charactor is in skip mode, velocity is zero and a
 * logical position (m_syncPosSimple) is advanced and pushed instead; leaving skip applies it. A
 * destination y of -1000 marks "no destination", and Save/Load persist the move state together
 * with the current destination.
 */
using System;
using System.IO;
using UnityEngine;
using xPathfind;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
	public class NetMoveController : PlayerMoveController
	{
		/// <summary>
		/// Waypoints from Pathfinder. The first entry is the next point to reach, and reached
		/// points are removed.
		/// </summary>
		private PathPointList_t m_vPath;
		private Vector3 m_vDestPosition;
		/// <summary>
		/// True while a path is being followed; it turns false when the waypoints run out.
		/// </summary>
		private bool m_bDesMove;
		/// <summary>
		/// Seconds left before direct-mode movement stops. It is reset to 2 by each direct
		/// destination event.
		/// </summary>
		protected float m_lastTime;
		/// <summary>
		/// y = -1000 is the marker the code treats as "no destination".
		/// </summary>
		protected Vector3 m_curDest = new Vector3(0f, -1000f, 0f);
		protected Vector3 m_lastDest = new Vector3(0f, -1000f, 0f);
		protected bool m_AStar = true;

		public NetMoveController()
            : base()
		{

		}

		public override void Dispose(bool bShouldRecycle)
		{
			// Passing false keeps the base from recycling into its own pool; this type recycles
			// into the NetMoveController pool instead.
			base.Dispose(false);
			m_bLastSkip = false;
			if (bShouldRecycle)
			{
				TPoolClass<NetMoveController>.Recycle(this);
			}
		}

		protected override void _OnSetContext(DynamicCharactor context)
		{
			if(null != context)
			{
				// The respawn listener is only added for a non-null context, and _OnRemoveContext
				// removes it.
				TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_RESPAWN_POS,_OnSetResoawnEvent);
			}

			// Resets both destinations to the marker, clears any path and returns to A* mode.
			m_lastDest = new Vector3(0f,-1000f,0f);
            m_curDest = new Vector3(0f, -1000f, 0f);
			m_bDesMove = false;
			m_vPath = null;
			m_AStar = true;
		}

		protected override void _OnRemoveContext(DynamicCharactor context)
		{
			if(null != context)
			{
				TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_RESPAWN_POS,_OnSetResoawnEvent);
			}
		}
        
        public override void Save(BinaryWriter bw)
        {
        	// Writes a bool followed by the three destination floats, in the order Load reads
        	// them.
        	bool bMoveControl = false;
			m_context.GetState((int)CharactorDataDefine.EACTORFUNCTIONSTATE.FUNCTION_MOVE, out bMoveControl);
			bw.Write(bMoveControl);
            bw.Write(m_curDest.x);
            bw.Write(m_curDest.y);
            bw.Write(m_curDest.z);
        }

        public override bool Load(BinaryReader br)
        {
        	bool bMoveControl = br.ReadBoolean();
			m_context.SetState((int)CharactorDataDefine.EACTORFUNCTIONSTATE.FUNCTION_MOVE,bMoveControl);
            m_curDest.x = br.ReadSingle();
            m_curDest.y = br.ReadSingle();
            m_curDest.z = br.ReadSingle();
			m_bDesMove = false;
			m_bLastSkip = false;
			// Matching m_lastDest to m_curDest stops Update's direct-mode turn. Clearing
			// m_bDesMove beforehand makes MovetoDestination search a fresh path.
			m_lastDest = m_curDest;
			if(m_curDest.y > -1000f)
			{
				MovetoDestination(m_curDest);
			}
            return true;
        }

        public override int Update(float fElpaseTime)
        {
        	bool bMoveControl = true;
        	m_context.GetState((int)CharactorDataDefine.EACTORFUNCTIONSTATE.FUNCTION_MOVE, out bMoveControl);
        	// In direct mode, a new destination makes the charactor face it and resets the logical
        	// position, once per change. This happens even before the Enable check.
        	if(!m_AStar)
        	{
	        	if(m_lastDest != m_curDest)
	        	{
	        		if(bMoveControl && m_context.MoveControl.Value)
	        		{
		        		m_context.RotateToPosistion(m_curDest);
		        		m_syncPosSimple = m_context.transform.position;
		        		m_lastDest = m_curDest;	        			
	        		}
	        	}
	        	
        	}
        	
			if(!Enable)return 0;
			if(null == Context)
			{
				return 0;
			}
			
			m_animplaytime -= fElpaseTime;
			
			// m_bLastSkip still holds last frame's value at this point. Leaving skip applies the
			// logical position once, and entering skip in A* mode seeds it from the transform.
			bool bSkip = m_context.IsSkipMode();
			if(m_bLastSkip && !bSkip)
			{
				m_context.ApplyLogicPosition(true);
			}
			if(m_AStar)
			{
				if(!m_bLastSkip)
				{
					if(bSkip)
					{
						m_syncPosSimple = m_context.transform.position;
					}
				}
			}
			else
			{
				// Direct moves end on their own. With m_lastTime at 2 and 0.5-second frames, the
				// fifth frame takes it to -0.5 and the charactor stops.
				m_lastTime -= fElpaseTime;
				if(m_lastTime < 0f)
				{
					bMoveControl = false;
				}			
			}
			// Reset every frame and set true only by the skip branch below.
			m_bLastSkip = false;
			if (bMoveControl && m_context.MoveControl.Value && m_context.Alive.Value)
			{
				if (!bSkip)
				{
					if(m_AStar)
					{
						if (m_fsmcontroller != null
                            && m_fsmcontroller.CurrentState < (int)EActorBaseState.Patrol
                            && m_context.animation != null)
						{
							m_strAnimName = _SelectMoveAnimation();
							if (m_strAnimName != m_oldstrAnimName)
							{
								m_oldstrAnimName = m_strAnimName;
								m_AnimState = m_context.animation.GetAnimationState(m_strAnimName);
							}

							if (m_AnimState != null && m_AnimState.enabled == false)
							{
								m_context.animation.SetAnimationSpeed(m_strAnimName, m_fRunTimeSpeed * m_context.staticData.MoveAnimRate);
								m_context.animation.CrossFade(m_strAnimName);
							}
						}
						
						// Steers along the waypoints and sets the velocity.
						UpdateDestMove(fElpaseTime);				
					}
					else
					{
						if (!Context.ignoreThink)
	                    {
							// setWalkLayer returns a layer; when it differs from the object's
							// current layer, it is stored so the stopped branch can pass it back
							// to setWalkLayer.
							int iLayer = m_context.setWalkLayer();
							if (iLayer != m_context.gameObject.layer)
								m_LastLayer = iLayer;

	                        if (m_fsmcontroller != null
	                            && m_fsmcontroller.CurrentState < (int)EActorBaseState.Patrol
	                            && m_context.animation != null)
	                        {
	                            m_strAnimName = _SelectMoveAnimation();
	                            if (m_strAnimName != m_oldstrAnimName)
	                            {
	                                m_oldstrAnimName = m_strAnimName;
	                                m_AnimState = m_context.animation.GetAnimationState(m_strAnimName);
	                            }

	                            if (m_AnimState != null && m_AnimState.enabled == false)
	                            {
	                                m_context.animation.SetAnimationSpeed(m_strAnimName, m_fRunTimeSpeed * m_context.staticData.MoveAnimRate);
	                                m_context.animation.CrossFade(m_strAnimName);
	                            }
	                        }
	
	                        if (null != m_pathCollision && m_pathCollision.enabled)
	                        {
	                            m_pathCollision.enabled = false;
	                        }
	                    }
	
	                    // Direct mode keeps setting forward velocity even when ignoreThink is set.
	                    m_context.SetVelocity(m_context.transform.forward * m_fRunTimeSpeed);						
					}

                    m_context.UnValidLogicPosition();
                }
                else
                {
                    // In skip mode, the logical position moves instead of the body: straight ahead
                    // in direct mode, along the waypoints in A* mode.
                    m_context.SetVelocity(Vector3.zero);

					if(!m_AStar)
					{
						m_syncPosSimple += m_context.transform.forward * m_fRunTimeSpeed * fElpaseTime;
					}
					else
					{
						UpdateDestMoveSkip(fElpaseTime);
					}
					m_context.ValidLogicPosition(m_syncPosSimple,true);
					m_bLastSkip = true;
                }				
			}
			else
			{
                m_context.SetVelocity(Vector3.zero);

                // 非移动状态下也尝试更新动画。
                if (!Context.ignoreThink && !bSkip)
                {
                    if (m_fsmcontroller != null && m_fsmcontroller.CurrentState < (int)EActorBaseState.Patrol)
                    {
						if(m_LastLayer != 0)
						{
							// The saved layer is passed back only while FUNCTION_MOVE is still
							// set. A stop caused by the direct-mode timeout reaches here with
							// bMoveControl false.
							if(bMoveControl)
							{
								m_context.setWalkLayer(m_LastLayer);
							}								
						}
                        if (m_context.animation != null)
                        {
                            m_strAnimName = _SelectIdleAnimation();
                            if (m_strAnimName != m_oldstrAnimName)
                            {
                                m_oldstrAnimName = m_strAnimName;
                                m_AnimState = m_context.animation.GetAnimationState(m_strAnimName);
                            }
                            if (m_AnimState != null && m_AnimState.enabled == false)
                            {
                                m_context.animation.CrossFade(m_strAnimName);
                            }
                        }
                    }

                    if (null != m_pathCollision && !m_pathCollision.enabled)
                    {
                        m_pathCollision.enabled = true;
                    }
                }
			}
			// In PVE, living charactors record the grass area under them, and dead ones are set to
			// -1.
			if(CombatDataRemoteManager.GetInstance().comBatModel==CombatModel.PVE)
			{
				if(m_context.Alive.Value)
				{
					m_context.HideAeraInstanceID= Pathfinder.Instance.GetPositionGrass(m_context.transform.position);
				}
				else
				{
					m_context.HideAeraInstanceID=-1;
				}
			}
            return 0;
        }

		public void _OnSetResoawnEvent(System.Object raiser, EventArgs arg)
		{
			SetMoveTargetEvent e = arg as SetMoveTargetEvent;
			if(null == e)return;
			
			if(null == m_context)return;
			if(e.InstanceID != m_context.InstanceID)return;
			// Setting both destinations to the respawn point keeps direct mode from turning toward
			// it.
			m_lastDest = e.pos;
			m_curDest = m_lastDest;
		}
		
		
		public void _OnSetDestEvent(System.Object raiser, EventArgs arg)
		{
			SetMoveTargetEvent e = arg as SetMoveTargetEvent;
			if(null == e)return;
			
			if(e.InstanceID != m_context.InstanceID)return;
			// The event also turns move control on or off.
			m_context.MoveControl.Value = e.EnableMove;
			m_curDest = e.pos;

			if(e.AStar)
			{
				m_AStar = true;

				// Compares the sender's position with the local one. A gap of 2 or more snaps to
				// it, a gap from 0.5 to 2 adjusts speed, and smaller gaps use the base speed.
				float fDistance = Vector3.Distance(e.curPos,m_context.transform.position);
				if(fDistance >= 2f)
				{
					m_context.transform.position = e.curPos;
					m_syncPosSimple = e.curPos;
					m_fRunTimeSpeed = m_fSpeed;
				}
				else if(fDistance >= 0.5f)
				{
					float fDis1 = Vector3.Distance(e.pos,m_context.transform.position);
					float fDis2 = Vector3.Distance(e.pos,e.curPos);
					if(fDis2 > 0f)
					{
						// Scales speed so both paths finish together. For example, m_fSpeed 4,
						// local distance 3 and remote distance 2.5 give 4 × 3 / 2.5 = 4.8.
						m_fRunTimeSpeed = m_fSpeed * fDis1 / fDis2;
					}
					else
					{
						m_fRunTimeSpeed = m_fSpeed;
					}
				}
				else
				{
					m_fRunTimeSpeed = m_fSpeed;
				}
				
				MovetoDestination(m_curDest);
			}
			else
			{
				m_AStar = false;

				m_lastDest = e.curPos;

				float fDistance = Vector3.Distance(m_lastDest,m_context.transform.position);
				// A valid start point 3 or more units away is snapped to (keeping the local y)
				// only when SoliderControllerTime is at most Single.Epsilon. Otherwise the run
				// speed stays as it was.
				if(m_lastDest.y > -1000f && fDistance >= 3f)
				{
					if(m_context.SoliderControllerTime <= Single.Epsilon)
					{
						m_lastDest.y = m_context.transform.position.y;
						m_context.transform.position = m_lastDest;					
						m_fRunTimeSpeed = m_fSpeed;
					}
				}
				else
				{
					float fTotalDist = Vector3.Distance(m_curDest,m_lastDest);
					// Steps shorter than 1.1 use the remaining distance times m_fSpeed. For
					// example, 0.8 left at m_fSpeed 5 gives 4. Steps under 1.5 also divide by
					// 1.414, and longer steps use m_fSpeed.
					if(fTotalDist < 1.1f)
					{
						m_fRunTimeSpeed = Vector3.Distance(m_curDest,m_context.transform.position) * m_fSpeed;
					}
					else if(fTotalDist < 1.5f)
					{
						m_fRunTimeSpeed = Vector3.Distance(m_curDest,m_context.transform.position) * m_fSpeed / 1.414f;				
					}
					else
					{
						m_fRunTimeSpeed = m_fSpeed;
					}
				}
				m_lastTime = 2f;
			}
		}

		private void MovetoDestination(Vector3 vDes)
		{
			if(null == m_context)
			{
				return ;
			}
			if (m_vPath == null)
			{
				m_vPath = new PathPointList_t();
			}

			bool bSearchPath = false;
			if (!m_bDesMove)
			{
				m_bDesMove = true;
				bSearchPath = true;
				m_vDestPosition = vDes;
			}
			else
			{
				// The path is searched again only when the destination moved more than about 0.45
				// units (a squared distance above 0.2). Smaller moves keep the old waypoints.
				if ((m_vDestPosition - vDes).sqrMagnitude > 0.2f)
				{
					bSearchPath = true;
					m_vDestPosition = vDes;
				}
			}

			if (bSearchPath)
			{
				Pathfinder.Instance.FindPath(m_context.transform.position, m_vDestPosition, m_vPath);
				// The argument 2 is passed to OptimizePath as given.
				Pathfinder.Instance.OptimizePath(m_vPath, m_vDestPosition, 2);
                if (m_vPath.Count > 1)
                {
                    m_vPath.RemoveAt(0);    // 除去第一个，因为第一个点是发起寻路的那个点。
                }
			}
		}

		private void UpdateDestMove(float fElapseTime)
		{
			if(!m_bDesMove)return;
			// A waypoint counts as reached within 0.6 units.
			if (m_vPath.Count > 0 && Vector3.Distance(m_vPath[0], m_context.transform.position) < 0.6f)
			{
				m_vPath.RemoveAt(0);
			}
			if (m_vPath.Count > 0)
			{
				Vector3 vDir = m_context.transform.forward;
				m_context.RotateToPosistion(m_vPath[0]);
				// Turns only part of the way each frame. At 0.02 s per frame the blend factor is
				// 0.2, and factors of 1 or more face the waypoint fully.
				m_context.transform.forward = Vector3.Lerp(vDir,m_context.transform.forward,fElapseTime * 10f);
				m_context.SetVelocity(m_context.transform.forward * m_fRunTimeSpeed);
			}
			else
			{
				m_bDesMove = false;
			}
		}
		
		private void UpdateDestMoveSkip(float fElapseTime)
		{
			if(!m_bDesMove)return;
			if (m_vPath.Count > 0 && Vector3.Distance(m_vPath[0], m_syncPosSimple) < 0.6f)
			{
				m_vPath.RemoveAt(0);
			}
			if (m_vPath.Count > 0)
			{
				// Unlike UpdateDestMove, this faces the waypoint at once and moves the logical
				// position instead of setting velocity.
				m_context.RotateToPosistion(m_vPath[0]);
				m_syncPosSimple += m_context.transform.forward * m_fRunTimeSpeed * fElapseTime;
			}
			else
			{
				m_bDesMove = false;
			}
		}
	}
}
