/*
 * Keeps every active character tag in one list, handing out tag actors from per-data-ID pools and
 * returning them there on removal. Adding a tag first returns any existing tag with the same data
 * ID on that character. Otherwise it pops or creates an actor, assigns the character and a running
 * instance ID, starts it and raises ELE_ACTOR_ADD_TAG. Update ticks every tag and removes the ones
 * that became inactive, which stops them, pools them and raises ELE_ACTOR_REMOVE_TAG. Dispose
 * discards the instance counter and all pools.
 */
using System.Collections.Generic;
using UnityEngine;
using xGameData.TriggerTag;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameEngine.TriggerTag;
using xGameUtility;

namespace selneRo.GameLogic.CharactorTriggerTag
{
    public class CharactorTagManager : TSingleton<CharactorTagManager>, System.IDisposable
    {
        public delegate bool TGetActorTagByFilter(CharactorTagActor arg0);
        /// <summary>
        /// Next instance ID to hand out. It starts at 0, increases by one per added tag and returns
        /// to 0 on Dispose.
        /// </summary>
        private int m_instanceID;
        private List<CharactorTagActor> m_listActors = new List<CharactorTagActor>();
        /// <summary>
        /// Inactive tag actors are reused per TriggerTagData ID, so a tag removed from one
        /// character can be reissued to another.
        /// </summary>
        private Dictionary<int, CachePool<CharactorTagActor>> m_dicTagPool = new Dictionary<int, CachePool<CharactorTagActor>>();
        /// <summary>
        /// Scratch list that collects inactive tags during Update, because removing from
        /// m_listActors inside the loop would shift indices and skip entries.
        /// </summary>
        private List<CharactorTagActor> m_deleteTmpList = new List<CharactorTagActor>();
        public CharactorTagManager()
        {

        }

        public void Dispose()
        {
            for (int i = 0; i < m_listActors.Count; i++)
            {
                m_listActors[i].Dispose();
            }
            m_listActors.Clear();

            foreach (var pair in this.m_dicTagPool)
            {
                pair.Value.Dispose();
            }

            this.m_dicTagPool.Clear();
            this.m_instanceID = 0;
        }

        public void Update(float fElapseTime)
        {
            for (int i = 0; i < m_listActors.Count; i++)
            {
                m_listActors[i].Update(fElapseTime);
                if (m_listActors[i].State == CharactorTagActor.TagActorSate.TagActorState_DeActive)
                {
                    m_deleteTmpList.Add(m_listActors[i]);
                }
            }

            for (int i = 0; i < m_deleteTmpList.Count; i++)
            {
                this._RemoveTag(m_deleteTmpList[i]);
            }

            m_deleteTmpList.Clear();
        }

        public CharactorTagActor AddTagToActor(int actorID, int TriggerTagDataID, Transform FXParenttrans, Vector3 FXpos, int rasierID = 0)
        {
            return this._AddTagToActor(actorID, TriggerTagDataID, FXParenttrans, FXpos, rasierID);
        }

        public void RemoveTag(CharactorTagActor tag)
        {
            this._RemoveTag(tag);
        }

        /// <summary>
        /// Returns the first tag on that character that the filter accepts. The filter runs only on
        /// tags whose ContextInstanceID matches.
        /// </summary>
        public CharactorTagActor GetActorTagByFilter(int actorID, TGetActorTagByFilter filterFun)
        {
            for (int i = 0; i < m_listActors.Count; i++)
            {
                if (m_listActors[i].ContextInstanceID == actorID && filterFun(m_listActors[i]))
                {
                    return m_listActors[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The remove event is raised before the IDs are cleared, so handlers can still read which
        /// character and instance the tag belonged to.
        /// </summary>
        private void _RemoveTag(CharactorTagActor actor)
        {
            actor.Stop();
            this._PushTag(actor);
            m_listActors.Remove(actor);
            var tagEventArg = TEventArgs<ActorTagEvent>.AutoCreate();
            tagEventArg.tagActor = actor;
            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_REMOVE_TAG, null, tagEventArg);
            actor.InstanceID = 0;
            actor.ContextInstanceID = 0;
        }

        private CharactorTagActor _AddTagToActor(int actorID, int TriggerTagDataID, Transform FXParenttrans,
            Vector3 FXpos, int rasierID = 0)
        {
            // Adding the same tag data to the same character again returns the running tag
            // unchanged, without restarting its lifetime or overlap.
            var pTag = m_listActors.Find(crutag => { return crutag.ContextInstanceID == actorID && crutag.Data.ID == TriggerTagDataID; });
            if (pTag != null)
            {
                return pTag;
            }
            CharactorTagActor newTag = this._PopTag(TriggerTagDataID);
            if (null == newTag)
            {
                return null;
            }
            this._AddTagToActor(actorID, newTag, FXParenttrans, FXpos, rasierID);
            return newTag;
        }

        private void _AddTagToActor(int actorID, CharactorTagActor tag,Transform FXParenttrans,
            Vector3 FXpos,int rasierID = 0)
        {
            tag.ContextInstanceID = actorID;
            tag.InstanceID = m_instanceID;
            m_instanceID++;
            m_listActors.Add(tag);
            // Start resets the actor and drops overlap listeners, so callers should register
            // overlap callbacks on the returned tag only after this call.
            tag.Start(FXParenttrans, FXpos, rasierID);
            var tagEventArg = TEventArgs<ActorTagEvent>.AutoCreate();
            tagEventArg.tagActor = tag;
            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_ADD_TAG, null, tagEventArg);
        }

        private CharactorTagActor _PopTag(int TriggerTagDataID)
        {
            // The first request for a data ID creates the pool and seeds it with one actor built
            // from TriggerTagManager data, which is popped straight back out.
            if (!m_dicTagPool.ContainsKey(TriggerTagDataID))
            {
                CharactorTagActor tagActor = this._CreateTag(TriggerTagDataID);
                CachePool<CharactorTagActor> cachePool = new CachePool<CharactorTagActor>();
                cachePool.Push(tagActor);
                m_dicTagPool.Add(TriggerTagDataID, cachePool);
                return cachePool.Pop();
            }
            return m_dicTagPool[TriggerTagDataID].Pop();
        }

        private void _PushTag(CharactorTagActor actor)
        {
            if (!m_dicTagPool.ContainsKey(actor.Data.ID))
            {
                CachePool<CharactorTagActor> cachePool = new CachePool<CharactorTagActor>();
                cachePool.Push(actor);
            }
            else
            {
                m_dicTagPool[actor.Data.ID].Push(actor);
            }
        }

        private CharactorTagActor _CreateTag(int TriggerTagDataID)
        {
            TriggerTagData data = TriggerTagManager.GetInstance().GetData(TriggerTagDataID);
            if(null == data)
            {
                DevDebug.LogError(string.Format("查找id为：{0} 的标记数据失败", TriggerTagDataID));
                return null;
            }
            return new CharactorTagActor(data);
        }
    } 
}
