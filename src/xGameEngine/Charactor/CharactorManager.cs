using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace xGameEngine.Charactor
{
    /// <summary>
    /// Keeps the live actors of one kind in a list (update order) and a dictionary (lookup by
    /// InstanceID). Removals are queued and applied at the start of the next Update, so loops over
    /// the list never see it change.
    /// </summary>
    public class CharactorManager<T> : IDisposable where T : Charactor
    {
        public delegate bool TActorFilterFun(T actor);

        protected List<T>               m_listCharactors        = new List<T>();
        protected Dictionary<int, T>    m_dicCharactors         = new Dictionary<int, T>();
        protected List<T>               m_removeCharactor       = new List<T>();

        // Called when an actor is added and when it is removed
        protected UnityAction<T>        m_CallBackAddActor      = null;
        protected UnityAction<T>        m_CallBackRemoveActor   = null;

        /// <summary>
        /// Fails for null or for an InstanceID already present.
        /// </summary>
        public bool AddCharactor(T actor)
        {
            if (actor == null || m_dicCharactors.ContainsKey(actor.InstanceID))
            {
                return false;
            }
            m_dicCharactors.Add(actor.InstanceID, actor);
            m_listCharactors.Add(actor);
            if (m_CallBackAddActor != null)
            {
                m_CallBackAddActor(actor);
            }
            return true;
        }

        /// <summary>
        /// Queues the actor; it leaves the lists in UpdateRemove.
        /// </summary>
        public void RemoveCharactor(T actor)
        {
            if (actor == null || m_removeCharactor.Contains(actor))
            {
                return;
            }
            m_removeCharactor.Add(actor);
        }

        public T FindCharactor(int iInstanceID)
        {
            T actor;
            m_dicCharactors.TryGetValue(iInstanceID, out actor);
            return actor;
        }

        public int GetNumberActor()
        {
            return m_listCharactors.Count;
        }

        public void GetAllCharactors(List<T> result)
        {
            result.Clear();
            result.AddRange(m_listCharactors);
        }

        public void GetActorByFilterFun(TActorFilterFun fun, List<T> result)
        {
            result.Clear();
            if (fun == null)
            {
                return;
            }
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                if (fun(m_listCharactors[i]))
                {
                    result.Add(m_listCharactors[i]);
                }
            }
        }

        /// <summary>
        /// Runs the remove callback, disposes the actor and drops it from both containers.
        /// </summary>
        protected void _ApplyRemove()
        {
            for (int i = 0; i < m_removeCharactor.Count; i++)
            {
                T actor = m_removeCharactor[i];
                if (m_CallBackRemoveActor != null)
                {
                    m_CallBackRemoveActor(actor);
                }
                actor.Dispose(true);
                m_dicCharactors.Remove(actor.InstanceID);
                m_listCharactors.Remove(actor);
            }
            m_removeCharactor.Clear();
        }

        public virtual void Update(float fTime, float fElapseTime)
        {
            _ApplyRemove();
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                m_listCharactors[i].Update(fTime, fElapseTime);
                m_listCharactors[i].UpdateMove(fElapseTime);
            }
        }

        public virtual void FixUpdate(float fTime, float fElapseTime)
        {
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                m_listCharactors[i].FixUpdate(fTime, fElapseTime);
            }
        }

        public virtual void Dispose()
        {
            for (int i = 0; i < m_listCharactors.Count; i++)
            {
                if (m_CallBackRemoveActor != null)
                {
                    m_CallBackRemoveActor(m_listCharactors[i]);
                }
                m_listCharactors[i].Dispose(true);
            }
            m_listCharactors.Clear();
            m_dicCharactors.Clear();
            m_removeCharactor.Clear();
        }
    }
}
