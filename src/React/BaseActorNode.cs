/*
 * Base for behaviour-tree leaf nodes that act on one game character. Init derives the character's
 * instance ID from the GameObject name. _InitParam later turns that ID into a live
 * DynamicCharactor through DynamicCharactorMgr. Subclasses call _InitParam from NodeTask whenever
 * m_actor is null, and Abort clears m_actor so the next run looks the character up again.
 */
using UnityEngine;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
namespace React
{
	public  class BaseActorNode:LeafNode
	{
		protected int m_actorID=0;
	    protected	DynamicCharactor m_actor;


		public BaseActorNode()
		{

		}
		public override void Init (Reactor r)
		{
			base.Init (r);
			if (gameObject != null)
			{
				m_actorID =CharactorHelper.GetInstatnceIDFromActorName(gameObject.name);
			}
		   if(m_actorID==0)
			{
				// An ID of 0 means no character could be derived from the name, so the node is
				// switched off.
				this.enabled=false;	
			}
		}
		public override void Abort ()
		{
			base.Abort ();
			m_actor=null;
		}
		protected virtual bool _InitParam()
		{
			// The lookup runs before the enabled check, so a disabled node still caches whatever
			// it finds.
			m_actor=DynamicCharactorMgr.GetInstance().FindCharactor(m_actorID);
			if(!this.enabled)
			{
				return false;
			}
			if(m_actor==null)
			{
				return false;
			}
			return true;
		}
	}
}
