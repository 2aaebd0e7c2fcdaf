/*
 * Splits the ground plane (world x and z) into a uniform grid of SceneNode cells and gives each
 * cell a visibility priority measured against the camera's view of the ground. Create builds the
 * grid. CaculateScope projects viewport corners onto the plane y = 0 to get the view's extent.
 * SetCenter moves the view center and bumps the generation counter m_ulDirtyFlag. CalPriority then
 * recomputes a cell only when its stamp is older than that counter. Update waits 2 seconds, builds
 * the grid from the pathfinder map if needed, and shows or hides active effects by their cell
 * priority and a fog-of-war alpha grid. The class also collects objects near a point with a ring
 * search and holds waypoint lists read from tagged scene objects.
 */
using UnityEngine;
using xGameUtility;
using System;
using System.Collections.Generic;
using xGameEngine;
using xGameEngine.FX;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.GameLogic.ConcreteController.CameraController;
using System.Text;

using DevDebuging = UnityEngine.Debug;

namespace selneRo.GameLogic.Others.SceneMgr
{
    //this is dependant of camera
    public class SceneMgr : TSingleton<SceneMgr>, IDisposable
    {
        /// <summary>
        /// What a TActorFilterFun returns for an object: 0 skips it, 2 collects it and stops the
        /// search (see ProcessNodeObj).
        /// </summary>
        public enum EFilterFunRes
        {
            /// <summary>
            /// ProcessNodeObj also honours values not listed here: 1 collects the object and goes
            /// on, any value above 1 collects it and stops, and -1 stops without collecting.
            /// </summary>
            EFFR_FALSE = 0,
            EFFR_BREAK = 2,
        }

        /// <summary>
        /// Cell size Update passes to CreateData when it builds the grid from the pathfinder map.
        /// </summary>
        public static float s_iDefaultCellSize = 5f;
		public int m_iFrameSkip = 40;
		/// <summary>
		/// World x/z quad of the camera footprint, written by UpdateBound and tested by
		/// CheckInScope.
		/// </summary>
		public Vector2[] m_vBoundCorner = new Vector2[4];
        private float m_fStep;
        /// <summary>
        /// Reciprocal of the step, so positions become cell indices by multiplying instead of
        /// dividing.
        /// </summary>
        private float m_fStepIV;
        private float m_fStepSqr;
        private int m_iW;
        private int m_iH;
        private SceneNode[] m_SceneNodes;
        /// <summary>
        /// Zero means no grid exists. Create sets it to 1 and each accepted SetCenter increments
        /// it, so a cell whose stamp is lower must recompute its priority.
        /// </summary>
        private ulong m_ulDirtyFlag;
        private Vector2 m_vStartPos;
        private Vector2 m_vDemension;
        /// <summary>
        /// Center at the last SetCenter that passed the half-cell test; m_vImmCenter is the newest
        /// center, updated on every call.
        /// </summary>
        private Vector2 m_vLastCenter;
        private Vector2 m_vImmCenter;
        private int m_iLastCenterX;
        private int m_iLastCenterY;
        /// <summary>
        /// Radius in cells from SetCenter, used by the diamond fallback in CalPriority.
        /// </summary>
        private int m_iLastR;
        /// <summary>
        /// Squared half-extents of the view in cells, set by CaculateScope; m_fRx and m_fRy hold
        /// their reciprocals for the ellipse test.
        /// </summary>
        private int m_iRx;
        private int m_iRy;
        private float m_fRx;
        private float m_fRy;
        //每个象限上比例系数 
        private Vector4 m_fScopeAmp;
		//右上象限上方向的最大区域 
        private Vector4 m_fScope;
        /// <summary>
        /// The four projected ground corners relative to the view center, in the order lb, lt, rt,
        /// rb.
        /// </summary>
        private Vector2[] m_vCorner = new Vector2[4];
        /// <summary>
        /// Offset from the camera parent's ground position to the point the camera looks at.
        /// </summary>
        private Vector2 m_vLookAtBias;
        /// <summary>
        /// Seconds accumulated by Update; nothing else runs until this reaches 2.
        /// </summary>
        private float m_fStartTime;
        private bool m_bEnable;
        private bool bUsePriorityInfo = true;
        /// <summary>
        /// Waypoint arrays keyed 1 to 3 by tag, filled by InitWayPoint.
        /// </summary>
        private Dictionary<int, Vector3[]> WayPointDict = new Dictionary<int, Vector3[]>();
        /// <summary>
        /// Static scratch vector shared by every ProcessNearObj call.
        /// </summary>
        private static Vector2 m_vTest = new Vector2();

        /// <summary>
        /// Clearing the flag makes IsCreate false, and m_bEnable false stops Update from rebuilding
        /// until BeginStart runs.
        /// </summary>
        public void Dispose()
        {
            m_bEnable = false;
            m_ulDirtyFlag = 0;
            WayPointDict.Clear();
        }

        public delegate int TActorFilterFun(ObjInSceneNode arg0);

		/// <summary>
		/// Priority table; while it is loaded, CalPriority reads it instead of using the geometric
		/// rules.
		/// </summary>
		private CPriorityInfo m_PriorityInfo;
        private bool m_bPriorityInv;
        /// <summary>
        /// When set, cell offsets are negated before the table lookup.
        /// </summary>
        public void SetInverse(bool b)
        {
            m_bPriorityInv = b;
        }
        
        /// <summary>
        /// An `as` cast gives null if the asset is missing or of another type, which sends
        /// CalPriority back to the geometric rules.
        /// </summary>
        public void LoadPriorityInfo(string strFile)
        {
            m_PriorityInfo = Resources.Load(strFile) as CPriorityInfo;
        }

        /// <summary>
        /// Intersects the ray with the plane y = 0 using t = -origin.y / direction.y. For example,
        /// origin y 10 and direction y -0.5 give t = 20. A horizontal ray has no crossing and
        /// returns false.
        /// </summary>
        private bool CaculateCrossPt(Ray vRay, out Vector3 vCross)
        {
            if (Math.Abs(vRay.direction.y) < Double.Epsilon)
            {
                vCross = Vector3.zero;
                return false;
            }

            float fFactor = -vRay.origin.y / vRay.direction.y;
            vCross = vRay.origin + vRay.direction * fFactor;
            return true;
        }

        /// <summary>
        /// Drops the grid and restarts the 2-second wait, so Update rebuilds the grid afterwards.
        /// </summary>
        public void BeginStart()
        {
            m_fStartTime = 0.0f;
            m_bEnable = true;
            Release();
        }

        /// <summary>
        /// A 2D cross product must be strictly positive for every edge. The point must therefore
        /// lie left of each edge, so the corners need counter-clockwise order in x/y, and a point
        /// exactly on an edge fails.
        /// </summary>
        public bool CheckInScope(Vector2 v)
        {
            for (int i = 0; i < 4; ++i)
            {
                Vector2 vToMeSelf = v - m_vBoundCorner[i];
                Vector2 sameDir = m_vBoundCorner[(i + 1) % 4] - m_vBoundCorner[i];
                if (vToMeSelf.x * sameDir.y - vToMeSelf.y * sameDir.x <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        // 0 圆形摄像机区域，隐藏
        // 1 梯形摄像机区域，隐藏
        // 2 摄像机区域，圆弧方式
        public enum eScopeType
        {
            eScopeType_Eclipse = 0,
            eScopeType_TRAPEZ = 1,
            eScopeType_Eclipse_TRAPEZ = 2
        }
        private eScopeType m_eScopeType = eScopeType.eScopeType_Eclipse;
        public void SetScopeType(eScopeType e)
        {
            m_eScopeType = e;
        }

        public eScopeType GetScopeType()
        {
            return m_eScopeType;
        }

        public void SetScopeValue(float fl, float ft, float fr, float fb)
        {
            CaculateScope(fl, ft, fr, fb);
        }

        /// <summary>
        /// Each argument insets one viewport corner: lb uses (1-flb, 1-flb), lt uses (1-flt, flt),
        /// rt uses (frt, frt) and rb uses (frb, 1-frb). The defaults of 1 give the true corners
        /// (0,0), (0,1), (1,1) and (1,0), and the 0.55 clamp keeps every corner at least that far
        /// from the viewport middle.
        /// </summary>
        public void CaculateScope(float flb = 1, float flt = 1, float frt = 1, float frb = 1)
        {
            // Without a camera the amplitudes become 1 and the radii 0, which sends CalPriority to
            // its diamond fallback.
            if (Camera.main == null)
            {
                m_fScopeAmp.Set(1, 1, 1, 1);
                m_iRx = m_iRy = 0;
                return;
            }

            flb = Math.Max(0.55f, flb);
            flt = Math.Max(0.55f, flt);
            frt = Math.Max(0.55f, frt);
            frb = Math.Max(0.55f, frb);
            m_fScopeAmp.Set(1, 1, 1, 1);
            Camera c = Camera.main;
            Vector3 vPos = c.transform.position;
            Ray vRay = c.ViewportPointToRay(new Vector3(1 - flb, 1 - flb, c.nearClipPlane));
            Vector3[] vValues = new Vector3[4];
            Vector3 vDir = vRay.direction;
            // A ray pointing upward never meets the ground. The early return leaves the amplitudes
            // at 1, while the corners and radii keep their earlier values.
            if (vDir.y > 0)
                return;
            CaculateCrossPt(vRay, out vValues[0]);

            vRay = c.ViewportPointToRay(new Vector3(1 - flt, flt, c.nearClipPlane));
            vDir = vRay.direction;
            if (vDir.y > 0)
                return;
            CaculateCrossPt(vRay, out vValues[1]);

            vRay = c.ViewportPointToRay(new Vector3(frt, frt, c.nearClipPlane));
            vDir = vRay.direction;
            if (vDir.y > 0)
                return;
            CaculateCrossPt(vRay, out vValues[2]);

            vRay = c.ViewportPointToRay(new Vector3(frb, 1 - frb, c.nearClipPlane));
            vDir = vRay.direction;
            if (vDir.y > 0)
                return;
            CaculateCrossPt(vRay, out vValues[3]);

            // Only the direction of the viewport-center ray is checked. The center itself is taken
            // from the camera's position and forward vector.
            vRay = c.ViewportPointToRay(new Vector3(0.5f, 0.5f, c.nearClipPlane));
            vDir = vRay.direction;
            if (vDir.y > 0)
                return;

            vRay.origin = c.transform.position;
            vRay.direction = c.transform.forward;
            Vector3 vCenter;
            CaculateCrossPt(vRay, out vCenter);
            // The amplitudes are zeroed so the loop below can take a running maximum per side.
            for (int i = 0; i < 4; ++i)
                m_fScopeAmp[i] = 0;
            // Gathers the largest corner distance from the center on each side: index 0 is -x, 1
            // is +x, 2 is -z and 3 is +z. m_fScope keeps these raw extents for CalScope.
            for (int i = 0; i < 4; ++i)
            {
                float fValue = vValues[i].x - vCenter.x;
                float fTmp;
                if (fValue < 0)
                    m_fScope[0] = m_fScopeAmp[0] = fTmp = Math.Max(m_fScopeAmp[0], -fValue);
                else
                    m_fScope[1] = m_fScopeAmp[1] = fTmp = Math.Max(m_fScopeAmp[1], fValue);

                fValue = vValues[i].z - vCenter.z;
                if (fValue < 0)
                    m_fScope[2] = m_fScopeAmp[2] = fTmp = Math.Max(m_fScopeAmp[2], -fValue);
                else
                    m_fScope[3] = m_fScopeAmp[3] = fTmp = Math.Max(m_fScopeAmp[3], fValue);
            }
            // If every corner lies on one side of the center along some axis, that side's extent
            // is zero. Amplitudes fall back to 1 before the corners and radii change.
            if (m_fScopeAmp[0] < Double.Epsilon || m_fScopeAmp[1] < Double.Epsilon || m_fScopeAmp[2] < Double.Epsilon || m_fScopeAmp[3] < Double.Epsilon)
            {
                m_fScopeAmp.Set(1, 1, 1, 1);
                return;
            }

            // UpdateBound adds this bias, so a center given as the parent's ground position lands
            // on the viewed point.
            if (c.transform.parent != null)
            {
                m_vLookAtBias.x = vCenter.x - c.transform.parent.position.x;
                m_vLookAtBias.y = vCenter.z - c.transform.parent.position.z;
            }
            else
            {
                m_vLookAtBias.Set(0, 0);
            }

            //更新摄像机区域 
            for (int i = 0; i < 4; ++i)
            {
                // Corners are stored relative to the center, so UpdateBound can move them with the
                // view.
                m_vCorner[i].x = vValues[i].x - vCenter.x;
                m_vCorner[i].y = vValues[i].z - vCenter.z;
            }

            // The shorter side is scaled up so the ellipse becomes symmetric. For example, left
            // 10, right 20 and step 5 give fVMaxX 20, m_iRx = 1 + 4 = 5, amp0 = 2 and amp1 = 1.
            float fVMaxX = Math.Max(m_fScopeAmp[0], m_fScopeAmp[1]);
            m_iRx = 1 + (int)(fVMaxX / m_fStep);
            m_fScopeAmp[0] = fVMaxX / m_fScopeAmp[0];
            m_fScopeAmp[1] = fVMaxX / m_fScopeAmp[1];

            float fVMaxZ = Math.Max(m_fScopeAmp[2], m_fScopeAmp[3]);
            m_iRy = 1 + (int)(fVMaxZ / m_fStep);
            m_fScopeAmp[2] = fVMaxZ / m_fScopeAmp[2];
            m_fScopeAmp[3] = fVMaxZ / m_fScopeAmp[3];

            // Squaring turns the test in CalPriority into fX²/Rx² + fZ²/Ry² ≤ 1. With m_iRx 5 this
            // gives 25, and m_fRx becomes 0.04.
            m_iRx *= m_iRx;
            m_iRy *= m_iRy;
            m_fRx = 1.0f / m_iRx;
            m_fRy = 1.0f / m_iRy;
        }

        public void CreateData(float fStep, Vector2 startPos, Vector2 vDemension)
        {
            Create(fStep, startPos, vDemension);
            if (0 == m_ulDirtyFlag)
                return;
        }

        /// <summary>
        /// Rebuilds the grid from scratch. A non-positive size or step leaves the flag at 0, so
        /// nothing is created.
        /// </summary>
        private void Create(float fStep, Vector2 startPos, Vector2 vDemension)
        {
            Release();
            m_vStartPos = startPos;
            m_vDemension = vDemension;
            m_fStep = fStep;
            if (m_vDemension.x <= 0.0f || m_vDemension.y <= 0.0f || m_fStep <= 0.0f)
            {
                m_ulDirtyFlag = 0;
                return;
            }

            // The extra cell covers the far edge. For example, a size of 100 by 60 with step 5
            // gives 21 by 13 cells.
            m_iW = 1 + (int)(m_vDemension.x / m_fStep);
            m_iH = 1 + (int)(m_vDemension.y / m_fStep);

            m_fStepIV = 1.0f / m_fStep;
            m_fStepSqr = m_fStep * m_fStep;
            m_SceneNodes = new SceneNode[m_iW * m_iH];
            for (int i = 0; i < m_SceneNodes.Length; ++i)
            {
                m_SceneNodes[i] = new SceneNode();
                m_SceneNodes[i].m_fPriority = 0;
                m_SceneNodes[i].m_ulDirtyFlag = 0;
                m_SceneNodes[i].m_iX = i % m_iW;
                m_SceneNodes[i].m_iY = i / m_iW;
                // m_vC is the cell's low corner, not its middle; CheckInScope tests this point.
                m_SceneNodes[i].m_vC.x = m_SceneNodes[i].m_iX * m_fStep + m_vStartPos.x;
                m_SceneNodes[i].m_vC.y = m_SceneNodes[i].m_iY * m_fStep + m_vStartPos.y;
            }
            // Node stamps start at 0 and the flag at 1, so every cell computes its priority on
            // first use.
            m_ulDirtyFlag = 1;
        }
        /// <summary>
        /// Caches the priority per cell and recomputes it only when the generation counter has
        /// moved past the cell's stamp. A priority of 1 means fully in view; values below 1 fall
        /// off with distance.
        /// </summary>
        private float CalPriority(SceneNode snode)
        {
			if (snode.m_ulDirtyFlag < m_ulDirtyFlag)
			{
                // The table is indexed by the cell's offset from the last center cell.
                if (bUsePriorityInfo && m_PriorityInfo != null)
                {
                    int ix, iz;
                    ix = snode.m_iX - m_iLastCenterX;
                    iz = snode.m_iY - m_iLastCenterY;
                    if (m_bPriorityInv)
                    {
                        ix = -ix;
                        iz = -iz;
                    }
                    snode.m_fPriority = m_PriorityInfo.GetPriority(ix, iz);
                }
                else if (m_eScopeType == eScopeType.eScopeType_TRAPEZ)
                {
                    // Trapezoid mode gives 1 if the cell's corner is inside the footprint quad and
                    // 0 otherwise.
                    if (CheckInScope(snode.m_vC))
                        snode.m_fPriority = 1;
                    else
                        snode.m_fPriority = 0;
                }
				else {
					// Each offset is scaled by the amplitude of the side it lies on.
					float fX = snode.m_iX - m_iLastCenterX;
					if (fX > 0)
						fX *= m_fScopeAmp[1];
					else
						fX *= m_fScopeAmp[0];

					float fZ = snode.m_iY - m_iLastCenterY;
					if (fZ > 0)
						fZ *= m_fScopeAmp[3];
					else
						fZ *= m_fScopeAmp[2];

					// The ellipse is used once CaculateScope has produced radii; otherwise the
					// diamond fallback applies.
					if (m_iRx > 0 && m_iRy > 0) {
						bool bOption = true;
						float fR = 1;
						// In the combined mode, a cell inside the quad gets 1. Outside it, the
						// ellipse threshold shrinks to m_fRMax.
						if (m_eScopeType == eScopeType.eScopeType_Eclipse_TRAPEZ) {
							if (CheckInScope(snode.m_vC)) {
								snode.m_fPriority = 1;
								bOption = false;
							} else
								fR = SceneNode.m_fRMax;
						}

						if (bOption) {
							int x = (int)Math.Abs(fX);
							int y = (int)Math.Abs(fZ);
							// For example, with m_fRx 0.04 and fZ 0, fX 3 gives 0.36, so priority
							// 1. fX 6 gives 1.44, so priority 100 / (1.44 × 105) ≈ 0.66, which
							// Update treats as hidden because it is below 0.8.
							float fValue = fX * fX * m_fRx + fZ * fZ * m_fRy;
							if (fValue <= fR)
								snode.m_fPriority = 1;
							else
								snode.m_fPriority = SceneNode.m_iPriorityThred / (fValue * SceneNode.m_iPriorityMax);
						}
					} else {
						// Uses Manhattan distance in cells. For example, with R 4, offsets 3 and 3
						// give x = 6, so the priority is (4 / 6) × 100 / 105 ≈ 0.63.
						int x = (int)Math.Abs(fX) + (int)Math.Abs(fZ);
						if (x <= m_iLastR)
							snode.m_fPriority = 1;
						else {
							float fV = (float)m_iLastR / (float)x;
							snode.m_fPriority = SceneNode.m_iPriorityThred * fV / SceneNode.m_iPriorityMax;
						}
					}
				}
				snode.m_ulDirtyFlag = m_ulDirtyFlag;
			}
			return snode.m_fPriority;
		}

        /// <summary>
        /// Drops the height and searches on x/z.
        /// </summary>
        public void ProcessNearObj(Vector3 v, List<ObjInSceneNode> lstobj, float fRange, TActorFilterFun fun)
        {
            m_vTest.Set(v.x, v.z);
            ProcessNearObj_(m_vTest, lstobj, fRange, fun);
        }

        /// <summary>
        /// Returns false to end the whole search. Cells outside the grid count as empty and the
        /// search goes on. The filter sees every object in the cell.
        /// </summary>
        protected bool ProcessNodeObj(int ix, int iy, List<ObjInSceneNode> lstobj, TActorFilterFun fun)
        {
            if (ix < 0 || iy < 0 || ix >= m_iW || iy >= m_iH)
                return true;
            int k = iy * m_iW + ix;
            if (k < m_SceneNodes.Length && k >= 0)
                foreach (var o in m_SceneNodes[k].m_mapObjs)
                {
                    int iV = fun(o.Key);
                    if (-1 == iV)
                        return false;
                    if (iV > 0)
                    {
                        if (lstobj != null)
                            lstobj.Add(o.Key);
                        if (iV > 1)
                            return false;
                    }
                }
            return true;
        }

        /// <summary>
        /// The list is cleared even when no grid exists. The search covers rings of cells at
        /// growing square distance, so nearer rings are collected first. For example, range 12 and
        /// step 5 give iN = 3, which covers a 7 by 7 block.
        /// </summary>
        protected void ProcessNearObj_(Vector2 v, List<ObjInSceneNode> lstobj, float fRange, TActorFilterFun fun)
        {
            if (lstobj != null)
                lstobj.Clear();
            if (!IsCreate())
                return;
            if (fRange < 0)
                return;
            //获得坐标点在地图中的坐标
            v -= m_vStartPos;

            //将范围转换成节点数量范围
            int iN = (int)(fRange * m_fStepIV) + 1;
			int ix = (int)(v.x * m_fStepIV);
			int iy = (int)(v.y * m_fStepIV);

            //然后循环按照距离遍历
            if (!ProcessNodeObj(ix, iy, lstobj, fun))
                return;
            // Each ring visits its top and bottom edges, then its left and right edges, all
            // without corners, and last its four corners.
            int i = 1;
            int k;
            for (; i <= iN; ++i)
            {
                for (k = ix - i + 1; k <= ix + i - 1; ++k)
                {
                    if (!ProcessNodeObj(k, iy - i, lstobj, fun))
                        return;
                    if (!ProcessNodeObj(k, iy + i, lstobj, fun))
                        return;
                }

                for (k = iy - i + 1; k <= iy + i - 1; ++k)
                {
                    if (!ProcessNodeObj(ix - i, k, lstobj, fun))
                        return;
                    if (!ProcessNodeObj(ix + i, k, lstobj, fun))
                        return;
                }
                if (!ProcessNodeObj(ix - i, iy - i, lstobj, fun))
                    return;
                if (!ProcessNodeObj(ix - i, iy + i, lstobj, fun))
                    return;
                if (!ProcessNodeObj(ix + i, iy - i, lstobj, fun))
                    return;
                if (!ProcessNodeObj(ix + i, iy + i, lstobj, fun))
                    return;
            }
        }


        /// <summary>
        /// Returns -1 without a grid and 0 outside the map. Given an object, it first files the
        /// object into the cell at v, moving it out of its previous cell; outside the map it only
        /// clears the object's m_SceneNode.
        /// </summary>
        public float GetPriority(Vector2 v, ObjInSceneNode obj = null)
        {
            if (!IsCreate())
                return -1;
            if (null == obj)
            {
                if (0 == m_ulDirtyFlag)
                    return 1;
                SceneNode snode = GetSceneNode(v);
                if (null == snode)
                    return 0;
                return CalPriority(snode);
            }
            SceneNode snode2 = GetSceneNode(v);
            if (null == snode2)
            {
                obj.m_SceneNode = null;
                return 0;
            }
            snode2.AddObj(obj);
            if (0 == m_ulDirtyFlag)
                return 1;
            return CalPriority(snode2);
        }

		//fog 对外接口
		public static bool FogValid()
		{
			// In observer mode with an observer controller, fog also needs that controller's
			// EnableFOW.
			if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode && ObserverController.instance != null)
			{
				return ObserverController.instance.EnableFOW && TSingleton<LevelInfoManager>.GetInstance().FogOfWar;
			}
			return TSingleton<LevelInfoManager>.GetInstance().FogOfWar;
		}

        /// <summary>
        /// Same as GetPriority, but a fogged point returns 0 first. In that case the object is not
        /// moved into the new cell.
        /// </summary>
        public float GetPriorityWithFog(Vector2 v, ObjInSceneNode obj = null)
        {
            if (!IsCreate())
                return -1;
            if (FogValid() && m_fogOccupyCell != null && !CheckFogVisible(v.x, v.y))
            {
                return 0;
            }
            if (null == obj)
            {
                if (0 == m_ulDirtyFlag)
                    return 1;
                SceneNode snode = GetSceneNode(v);
                if (null == snode)
                    return 0;
                return CalPriority(snode);
            }
            SceneNode snode2 = GetSceneNode(v);
            if (null == snode2)
            {
                obj.m_SceneNode = null;
                return 0;
            }
            snode2.AddObj(obj);
            if (0 == m_ulDirtyFlag)
                return 1;
            return CalPriority(snode2);
        }

        public float GetStep()
        {
            return m_fStep;
        }

        /// <summary>
        /// Truncation rounds toward zero, so a point within one cell before the start maps to index
        /// 0 instead of null. For example, with step 5, x -3 gives -0.6, which becomes 0.
        /// </summary>
        public SceneNode GetSceneNode(Vector2 v)
        {
            if (m_fStep <= 0)
                return null;
            v -= m_vStartPos;
            int ix = (int)(v.x * m_fStepIV);
            int iy = (int)(v.y * m_fStepIV);

            if (ix >= m_iW || ix < 0 || iy >= m_iH || iy < 0)
                return null;

            int i = iy * m_iW + ix;
            if (i >= m_SceneNodes.Length || i < 0)
                return null;
            return m_SceneNodes[i];
        }

        public bool IsCreate()
        {
            return 0 != m_ulDirtyFlag;
        }

        /// <summary>
        /// Only clears the flag; the old node array stays until Create replaces it.
        /// </summary>
        public void Release()
        {
            m_ulDirtyFlag = 0;
        }

        public Vector2 GetCenter(bool bImm = false)
        {
            if (bImm)
                return m_vImmCenter;
            return m_vLastCenter;
        }

        /// <summary>
        /// Builds an axis-aligned box around the chosen center from the raw per-side extents
        /// written by CaculateScope.
        /// </summary>
        public void CalScope(out Vector2 vMin, out Vector2 vMax, bool bImm)
        {
            if (bImm)
            {
                vMin.x = m_vImmCenter.x - m_fScope[0];
                vMin.y = m_vImmCenter.y - m_fScope[2];
                vMax.x = m_vImmCenter.x + m_fScope[1];
                vMax.y = m_vImmCenter.y + m_fScope[3];
            }
            else
            {
                vMin.x = m_vLastCenter.x - m_fScope[0];
                vMin.y = m_vLastCenter.y - m_fScope[2];
                vMax.x = m_vLastCenter.x + m_fScope[1];
                vMax.y = m_vLastCenter.y + m_fScope[3];
            }
        }

        /// <summary>
        /// A non-zero fExpand pushes each corner outward along its direction from the center. For
        /// example, a corner at (3,4) with expand 1 becomes (3.6, 4.8).
        /// </summary>
        public void UpdateBound(Vector2 centerPos, float fExpand = 0)
        {
            m_vImmCenter = centerPos + m_vLookAtBias;
            if (0 == fExpand)
            {
                for (int i = 0; i < 4; ++i)
                {
                    m_vBoundCorner[i] = m_vCorner[i] + m_vImmCenter;
                }
            }
            else
            {
                Vector2 vTemp;
                for(int i = 0; i < 4; ++i)
                {
                    vTemp = m_vCorner[i].normalized;
                    vTemp *= m_vCorner[i].magnitude + fExpand;
                    m_vBoundCorner[i] = vTemp + m_vImmCenter;
                }

            }
        }

        /// <summary>
        /// The footprint follows every call, but cached priorities are invalidated only when the
        /// center moves at least half a cell on an axis or iR changes. For example, with step 5, a
        /// move of 2 is ignored and a move of 3 bumps the counter. If the new center is off the
        /// grid, the counter still rises but the last center cell is kept.
        /// </summary>
        public void SetCenter(Vector2 centerPos, int iR)
        {
            if (0 == m_ulDirtyFlag)
                return;

            UpdateBound(centerPos);

            Vector2 vOff = m_vLastCenter - m_vImmCenter;
            //距离小于一半 不更新即可
            if ((float)Math.Abs(vOff.x) * 2 < m_fStep && (float)Math.Abs(vOff.y) * 2 < m_fStep && iR == m_iLastR)
                return;

            ++m_ulDirtyFlag;
            m_iLastR = iR;
            SceneNode snode= GetSceneNode(m_vImmCenter);
            if (null == snode)
                return;
            m_iLastCenterX = snode.m_iX;
            m_iLastCenterY = snode.m_iY;
            m_vLastCenter = m_vImmCenter;
        }



        /// <summary>
        /// Grid creation runs before the effect pass. Without a grid, GetPriorityWithFog returns
        /// -1, so every non-main effect is hidden.
        /// </summary>
        public void Update(float fTime, float fElapseTime)
        {
            if (m_fStartTime < 2.0f)
            {
                m_fStartTime += fElapseTime;
                return;
            }
            // Grid creation is retried each update until it succeeds. If it fails while the terrain
            // is available, m_bEnable is cleared and no further attempts are made.
            if (!IsCreate() && m_bEnable)
            {
                PathNative.MapTerrain terrain = Pathfinder.Instance.m_terrain;
                if (terrain != null)
                    CreateData(s_iDefaultCellSize, Pathfinder.Instance.MapStartPosition, Pathfinder.Instance.MapEndPosition - Pathfinder.Instance.MapStartPosition);
                // The scope is recalculated on each attempt, even while the terrain is missing.
                CaculateScope();
                if (terrain != null && !IsCreate())
                    m_bEnable = false;
            }

            // Main effects always show. Other effects hide below priority 0.8, except the two
            // listed IDs, which are always shown.
            var list = FXController.Instance.GetActiveFX();
            Vector3 v;
            Quaternion q;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].GetTransform(out v, out q);
                float fPriority = GetPriorityWithFog(new Vector2(v.x, v.z));
                if (!list[i].IsMain && fPriority < 0.8f)
                {
                    if(list[i].ID != 10023 && list[i].ID != 10027)
                    {
                        list[i].SetHide();
                    } else {
                        list[i].SetShow();
                    }
                }
                else
                {
                    list[i].SetShow();
                }
            }
        }

        /// <summary>
        /// Draws every cell as a translucent box at height 5.1, centered on the cell. Priority 1 is
        /// red, lower priorities are shaded by their value, and cells whose stamp does not match
        /// the counter are black. Calling CalPriority here also fills the caches.
        /// </summary>
        public void OnDrawGizmosSelected()
        {
            for (int i = 0; i < m_iW; ++i)
            {
                for (int k = 0; k < m_iH; ++k)
                {
                    int n = k * m_iW + i;
                    CalPriority(m_SceneNodes[n]);
                    if (m_SceneNodes[n].m_ulDirtyFlag == m_ulDirtyFlag)
                    {
                        if (m_SceneNodes[n].m_fPriority >= 1)
                        {
                            Gizmos.color = new Color(1, 0, 0, 0.5f);
                            Gizmos.DrawCube(new Vector3(m_vStartPos.x + i * m_fStep + 0.5f * m_fStep, 5.1f, m_vStartPos.y + k * m_fStep + 0.5f * m_fStep), new Vector3(m_fStep, 0.5f, m_fStep));
                        }
                        else
                        {
                            Gizmos.color = new Color(m_SceneNodes[n].m_fPriority, 0.5f, 0, 0.5f);
                            Gizmos.DrawCube(new Vector3(m_vStartPos.x + i * m_fStep + 0.5f * m_fStep, 5.1f, m_vStartPos.y + k * m_fStep + 0.5f * m_fStep), new Vector3(m_fStep, 0.5f, m_fStep));
                        }
                    }
                    else
                    {
                        Gizmos.color = new Color(0, 0, 0, 0.5f);
                        Gizmos.DrawCube(new Vector3(m_vStartPos.x + i * m_fStep + 0.5f * m_fStep, 5.1f, m_vStartPos.y + k * m_fStep + 0.5f * m_fStep), new Vector3(m_fStep, 0.5f, m_fStep));
                    }
                }
            }
        }
        
        #region Fog
        /// <summary>
        /// The fog grid is stored row by row with m_fogMapWidth cells per row, starting at
        /// (m_fogAreaX, m_fogAreaY), with cells m_fogMapScale wide.
        /// </summary>
        private OccupyCell[] m_fogOccupyCell;
        private float m_fogAreaX;
        private float m_fogAreaY;
        private float m_fogMapScale;
        private int m_fogMapWidth;
        /// <summary>
        /// Counters that PrintInfo writes as " updated/total".
        /// </summary>
        public static int s_iUpdated = 0;
        public static int s_iUpdateTotal = 0;

        public void SetFogOccupyCell(OccupyCell[] cell, float fAreaX, float fAreaY, float fMapScale, int iMapWidth)
        {
            m_fogOccupyCell = cell;
            m_fogAreaX = fAreaX;
            m_fogAreaY = fAreaY;
            m_fogMapScale = fMapScale;
            m_fogMapWidth = iMapWidth;

        }
        #endregion
        public static void Test()
        {
            Application.targetFrameRate = 40;
        }

		#region 帧数率控制Log
		public void PrintInfo(StringBuilder sb)
		{
			sb.Append(string.Format(" {0}/{1}", s_iUpdated, s_iUpdateTotal));
		}
		#endregion

        /// <summary>
        ///  检查x,y是否可以被看见
        ///  小于 0.7f 为不可见区域
        /// </summary>
        public bool CheckFogVisible(float x, float y)
        {
            // For example, with origin 0 and scale 2, the point (5,7) maps to cell (2,3), index 2
            // + 3 × width. An index outside the array counts as not visible.
            int intX = (int)((x - m_fogAreaX) / m_fogMapScale);
            int intY = (int)((y - m_fogAreaY) / m_fogMapScale);
            int index = intX + intY * m_fogMapWidth;
            if (index < m_fogOccupyCell.Length && index >= 0)
            {
                float fAlpha = m_fogOccupyCell[intX + intY * m_fogMapWidth].a;

                //小于0.7不可见，其他设置为可见
                if (fAlpha < 0.7)
                {
                    return false;
                }
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each object's name is read as its 1-based slot. The arrays are sized by object count, so
        /// the names must run from 1 to that count.
        /// </summary>
        public void InitWayPoint()
        {
            WayPointDict.Clear();
            
            GameObject[] ways1 = GameObject.FindGameObjectsWithTag("Waypoint_1");
            GameObject[] ways2 = GameObject.FindGameObjectsWithTag("Waypoint_2");
            GameObject[] ways3 = GameObject.FindGameObjectsWithTag("Waypoint_3");
            
            if(ways1.Length > 0)
                WayPointDict[1] = new Vector3[ways1.Length];
            if(ways2.Length > 0)
                WayPointDict[2] = new Vector3[ways2.Length];
            if(ways3.Length > 0)
                WayPointDict[3] = new Vector3[ways3.Length];
            for (int i = 0; i < ways1.Length; i++)
            {
                int index = 0;
                Int32.TryParse(ways1[i].name, out index);
                WayPointDict[1][index - 1] = ways1[i].transform.position;
            }
            for (int i = 0; i < ways2.Length; i++)
            {
                int index = 0;
                Int32.TryParse(ways2[i].name, out index);
                WayPointDict[2][index - 1] = ways2[i].transform.position;
            }
            for (int i = 0; i < ways3.Length; i++)
            {
                int index = 0;
                Int32.TryParse(ways3[i].name, out index);
                WayPointDict[3][index - 1] = ways3[i].transform.position;
            }
        }

        /// <summary>
        /// When moving toward +x, it returns the first waypoint in array order whose x is ahead of
        /// curPos; otherwise it scans from the end for the first one behind. Equal x takes the
        /// second branch. It falls back to targetPos if the lane is missing or no waypoint matches.
        /// </summary>
        public Vector3 GetWayPoint(int way, Vector3 curPos, Vector3 targetPos)
        {
            if (WayPointDict.ContainsKey(way) && WayPointDict[way] != null)
            {
                for (int i = 0; i < WayPointDict[way].Length; i++)
                {
                    if(curPos.x < targetPos.x)
                    {
                        if(curPos.x < WayPointDict[way][i].x)
                        {
                            return WayPointDict[way][i];
                        }
                    }
                    else
                    {
                        if (curPos.x > WayPointDict[way][WayPointDict[way].Length - i - 1].x)
                        {
                            return WayPointDict[way][WayPointDict[way].Length - i - 1];
                        }
                    }
                }
            }
            return targetPos;
        }
    }

    /// <summary>
    /// Forwards Unity's selected-gizmo callback to the singleton so the grid is drawn in the
    /// editor.
    /// </summary>
    class SceneMgrDrawer : MonoBehaviour
    {
        void OnDrawGizmosSelected()
        {
            TSingleton<SceneMgr>.GetInstance().OnDrawGizmosSelected();
        }
    }
}
