/*
 * Holds a hero's current high-level AI behaviour as an AIHeroBehaviour value and exposes it in two
 * forms. Bool NeedX checks compare against it, and IEnumerator<NodeResult> steps set it. Awake
 * takes the actor id from the GameObject name, and Context resolves the matching DynamicCharactor
 * on first read. Subclasses share m_iActorID but keep their own actor caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using React;
using xGameUtility;
using xGameData.Charactor;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System.Runtime;
using selneRo.Project.Assets.Scripts.Utility;


namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    public class ReactHeroBaseBehaviour : MonoBehaviour
    {
        protected int m_iActorID;
        private DynamicCharactor m_actor;


        /// <summary>
        /// Holds the enum's default value until a SetBehaviourTo step has run.
        /// </summary>
        private AIHeroBehaviour curBahaviour;
        
        /// <summary>
        /// Looks the actor up on first read and returns null while no actor with m_iActorID exists,
        /// retrying on each read. The setter stores a value directly and skips the lookup.
        /// </summary>
        public DynamicCharactor Context
        {
            get 
            {
                if (m_actor == null)
                {
                    _CheckAndInit();
                }

                return m_actor;
            }
            set { m_actor = value; }
        }


        public AIHeroBehaviour CurBehaviour
        {
            get { return curBahaviour; }
        }

        
        void Awake()
        {
            m_iActorID = CharactorHelper.GetInstatnceIDFromActorName(this.gameObject.name);
                       
        }
        
        void OnDestroy()
        {
            m_actor = null;
        }

        /// <summary>
        /// Each Need check is true only when the last completed SetBehaviourTo step selected that
        /// behaviour.
        /// </summary>
        public bool NeedBuyEquipment()
        {
            return this.curBahaviour == AIHeroBehaviour.BuyEquipment;
        }

        public bool NeedMoveToEnemy()
        {
            return this.curBahaviour == AIHeroBehaviour.MoveToEnemy;
        }

        public bool NeedBattle()
        {
            return this.curBahaviour == AIHeroBehaviour.Battle;
        }

        public bool NeedPickItem()
        {
            return this.curBahaviour == AIHeroBehaviour.PickItem;
        }

        public bool NeedRetreat()
        {
            return this.curBahaviour == AIHeroBehaviour.Retreat;
        }

        public bool NeedRetreatByEnteringGrass()
        {
            return this.curBahaviour == AIHeroBehaviour.RetreatByEnteringGrass;
        }

        /// <summary>
        /// Because this is an iterator, the assignment happens only when the caller first advances
        /// the enumerator, which then yields Success once. Calling the method without iterating
        /// changes nothing, and the other SetBehaviourTo steps work the same way.
        /// </summary>
        public IEnumerator<NodeResult> SetBehaviourToBuyEquipment()
        {
            this.curBahaviour = AIHeroBehaviour.BuyEquipment;
            yield return NodeResult.Success;
        }
        public IEnumerator<NodeResult> SetBehaviourToMoveToEnemy()
        {
            this.curBahaviour = AIHeroBehaviour.MoveToEnemy;

            yield return NodeResult.Success;
        }

        public IEnumerator<NodeResult> SetBehaviourToBattle()
        {
            this.curBahaviour = AIHeroBehaviour.Battle;
            yield return NodeResult.Success;
        }

        public IEnumerator<NodeResult> SetBehaviourToPickItem()
        {
            this.curBahaviour = AIHeroBehaviour.PickItem;
            yield return NodeResult.Success;
        }

        public IEnumerator<NodeResult> SetBehaviourToRetreat()
        {
            this.curBahaviour = AIHeroBehaviour.Retreat;
            yield return NodeResult.Success;
        }
        
        public IEnumerator<NodeResult> SetBehaviourToRetreatByEnteringGrass()
        {
            this.curBahaviour = AIHeroBehaviour.RetreatByEnteringGrass;
            yield return NodeResult.Success;
        }

        /// <summary>
        /// Caches the lookup result in m_actor. When the actor is missing, the warning names the
        /// concrete subclass type.
        /// </summary>
        private bool _CheckAndInit()
        {
            if (m_actor != null)
            {
                return true;
            }

            m_actor = DynamicCharactorMgr.GetInstance().FindCharactor(m_iActorID);
            if (m_actor == null)
            {
                DevDebug.LogWarning(string.Format("{0} Behaviour error can not find actor {1}",
                                                  this.GetType().Name,
                                                  m_iActorID));
                return false;
            }

            return true;
        }
    }
}
