/*
 * Moves a character straight along its facing direction each frame after
 * OnSkill_Hero_Event_Update_Begin hands it over. The move stops when the distance from the start
 * point reaches MaxDistance, or when an enemy comes into contact range. Awake first copies Speed,
 * MaxDistance, IsAccoss and the enabled flag from an XDataSkillChangePostionController on the same
 * object when one exists. Start then disables the component, and it is enabled only while a move
 * runs. The move runs in the _PostionUpdate coroutine, and each of its stop conditions calls
 * _OnUpdateEnd, which resets the move state and disables the component again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility.Helper;
using xGameData.Charactor;
using xGameEngine.Charactor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono.ConcreteHeroController
{
    class SkillChangePostionController : MonoBehaviour
    {
        /// <summary>
        /// Units per second along the character's forward vector, scaled by Time.deltaTime each
        /// frame; at 6 with a 0.02 s frame the character moves 0.12.
        /// </summary>
        public float Speed;
        /// <summary>
        /// Straight-line distance from the start point at which the move ends; because
        /// _CheckFinished counts equality as done, 0 or a negative value ends the move on the first
        /// loop pass before any step.
        /// </summary>
        public float MaxDistance;
        /// <summary>
        /// When true, the enemy filter only accepts a target once _CheckFinished holds, so enemies
        /// met on the way do not stop the move.
        /// </summary>
        public bool IsAccoss = true; //是否贯通

        protected List<int> m_targetIdList = new List<int>();// 承受控制的对象
        /// <summary>
        /// Character position when the move began; m_Distance is measured from here.
        /// </summary>
        protected Vector3 m_startpostion = Vector3.zero;
        protected float m_Distance;
        /// <summary>
        /// True while a move is running: set by OnSkill_Hero_Event_Update_Begin, cleared by
        /// _OnUpdateEnd and OnDestroy, and it keeps the coroutine loop going.
        /// </summary>
        private bool m_bUpdateEnd = false;
        private DynamicCharactor m_curCharactor;

        /// <summary>
        /// Reused result buffer for the actor manager's filter, cleared before each query so hits
        /// from earlier frames do not count.
        /// </summary>
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();
        void Start()
        {
            // The component stays idle until OnSkill_Hero_Event_Update_Begin enables it for a
            // move.
            enabled = false;
        }

        /// <summary>
        /// destroy the object
        /// </summary>
        void OnDestroy()
        {
            StopAllCoroutines();  
            m_curCharactor = null;
            m_bUpdateEnd = false;
        }

        /// <summary>
        /// Returns true when no move is running, the inverse of m_bUpdateEnd.
        /// </summary>
        public bool SampleUpdateEnd()
        {
            return !m_bUpdateEnd;
        }

        public void OnSkill_Hero_Event_Update_Begin(DynamicCharactor actor)
        {
            DevDebug.Log(string.Format("收到角色{0}更新消息", actor.InstanceID));
            m_curCharactor = actor;
            if (null == actor)
                return;
           
            // The start point is taken from wherever the actor stands now, so each new move
            // measures MaxDistance afresh.
            m_startpostion = m_curCharactor.transform.position;

            m_bUpdateEnd = true;
            enabled = true;

            // Stopping by name before starting restarts the move from the new start point instead
            // of running two loops; string-based StopCoroutine only affects coroutines started by
            // that same name.
            StopCoroutine("_PostionUpdate");
            StartCoroutine("_PostionUpdate");
            return;

        }

        private IEnumerator _PostionUpdate()
        {
            if (null == m_curCharactor)
            { 
                _OnUpdateEnd();
                yield break;
            }


            while (m_bUpdateEnd )
            {
                //移动结束形式有2种，
                //1是前面是否有目标，2是长度，长度可以达到时通过coltime配合或者通过其他机制进行回退
                if (_CheckFinished())
                {
                    _OnUpdateEnd();
                    yield break;
                }
                // A straight step with no collision; Speed 10 at a 0.016 s frame moves 0.16 units.
                m_curCharactor.transform.position = m_curCharactor.transform.position + m_curCharactor.transform.forward * Speed* Time.deltaTime;
                m_Distance = Vector3.Distance(m_startpostion, m_curCharactor.transform.position);

                //检测范围内是否有敌对目标
               
                targeList.Clear();
                // Collects living Pc or Mob actors of another team, excluding the mover, that are
                // within contact range of the mover by DistanceInScopeWithBound using both
                // collider radii.
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor ac) =>
                {
                    if (ac.InstanceID == m_curCharactor.InstanceID)
                    {
                        return false;
                    }
                    if (ac.TeamID == m_curCharactor.TeamID)
                    {
                        return false;
                    }
                    if (ac.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.Pc
                        && ac.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.Mob)
                    {
                        return false;
                    }
                    if (!ac.Alive.Value)
                    {
                        return false;
                    }
                    if(!(xGameObjectUtility.DistanceInScopeWithBound(
                        ac.transform.position, ac.colliderRaidus,
                        m_curCharactor.transform.position, m_curCharactor.colliderRaidus,
                        1.2f)))
                    {
                        return false;
                    }

                    // With IsAccoss set, targets count only once the distance limit is reached, so
                    // the move passes through enemies; with it cleared, the first enemy in range
                    // ends the move.
                    if (IsAccoss && !_CheckFinished())
                    {
                        return false;
                    }
                    return true;
                }, targeList);

                // Any match ends the move at the current position.
                if (targeList.Count > 0)
                {
                    targeList.Clear();
                    _OnUpdateEnd();
                    yield break;
                }
                // One step per frame.
                yield return null;
            }
        }

        /// <summary>
        /// Resets the move state to its idle values and disables the component until the next
        /// OnSkill_Hero_Event_Update_Begin.
        /// </summary>
        private void _OnUpdateEnd()
        {
            m_curCharactor = null;
            m_bUpdateEnd = false;
            StopCoroutine("_PostionUpdate");
            m_Distance = 0;
            m_startpostion = Vector3.zero;
            //暂时关闭自己
            enabled = false;
        }

        /// <summary>
        /// Done once m_Distance reaches MaxDistance; equality counts as done, so 5 of 5 finishes.
        /// </summary>
        private bool _CheckFinished()
        {

            if (MaxDistance > m_Distance)
            {
                return false;
            }
            return true;
        }

        private Vector3 _ComputeArrivalVelocity(float speed, Vector3 target, Vector3 position)
        {
            //位置到终点的距离
            var desiredVelocity = target - position;

            //速度
            var velocity = desiredVelocity * speed;

            return velocity;
        }

        /// <summary>
        /// Settings from an XDataSkillChangePostionController on the same GameObject override the
        /// inspector values, the enabled flag included; without one the inspector values stay.
        /// </summary>
        private void Awake()
        {
            XDataSkillChangePostionController conData = GetComponent<XDataSkillChangePostionController>();
            if (null != conData)
            {
                enabled = conData.enabled;
                Speed = conData.Speed;
                MaxDistance = conData.MaxDistance;
                IsAccoss = conData.IsAccoss;
            }
        }

    }
}
