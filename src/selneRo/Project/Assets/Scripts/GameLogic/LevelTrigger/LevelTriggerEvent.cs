/*
 * Marks a hiding area by tracking the instance IDs of characters inside its trigger collider. On
 * entry it sets the character's HideAeraInstanceID to this area's InstanceID, and resets it to -1
 * on exit or on death. It subscribes to actor-death level events in Start and unsubscribes in
 * OnDestroy.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger
{
    using System.Collections.Generic;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.LevelScript.Actor;
    using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
    using xGameUtility;

    public class LevelTriggerEvent : MonoBehaviour
    {
        public int InstanceID = -1;
        private List<int> m_listObjectInList = new List<int>();

        private void Start()
        {
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, new System.EventHandler<System.EventArgs>(this._OnActorDead));
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            m_listObjectInList.Clear();
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, new System.EventHandler<System.EventArgs>(this._OnActorDead));
        }

        void OnTriggerEnter(Collider other)
        {
            // The character is found from the collider object's name. Colliders that do not map to
            // a known character are ignored.
            int iIndentify = CharactorHelper.GetInstatnceIDFromActorName(other.gameObject.name);

            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(iIndentify);
            if (charactor != null)
            {
                charactor.HideAeraInstanceID = this.InstanceID;

                lock (m_listObjectInList)
                {
                // Entry is not checked for duplicates, and List.Remove drops only one copy. An ID
                // added twice therefore needs two removals before IsCharactorInRange returns
                // false.
                m_listObjectInList.Add(iIndentify);
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            int iIndentify = CharactorHelper.GetInstatnceIDFromActorName(other.gameObject.name);
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(iIndentify);
            if (charactor != null)
            {
                lock (m_listObjectInList)
                {
                // HideAeraInstanceID is reset only when this area had recorded the character.
                if (m_listObjectInList.Remove(iIndentify))
                {
                    charactor.HideAeraInstanceID = -1;
                }
            }
        }
        }

        /// <summary>
        /// 判断角色是否在隐藏者能力功效作用域内
        /// </summary>
        /// <param name="iCharactorIdentity"></param>
        /// <returns></returns>
        public bool IsCharactorInRange(int iCharactorIdentity)
        {
            // A linear scan of the recorded IDs.
            return (m_listObjectInList.FindIndex(delegate(int InstanceID)
            {
                return InstanceID == iCharactorIdentity;
            }) != -1);
        }

        //当角色死亡的时候移除display范围中该object的记录
        private void _OnActorDead(object sender, System.EventArgs param)
        {
            // The event is ignored unless its args are DeadEventArgs and the sender is a
            // DynamicCharactor. The record is then removed by the character's InstanceID.
            DeadEventArgs args = param as DeadEventArgs;
            if (null == args)
            {
                return;
            }

            DynamicCharactor charactor = sender as DynamicCharactor;
            if (null == charactor)
            {
                return;
            }

            lock (m_listObjectInList)
            {
            if (m_listObjectInList.Remove(charactor.InstanceID))
            {
                charactor.HideAeraInstanceID = -1;
            }
        }
        }
    }
}
