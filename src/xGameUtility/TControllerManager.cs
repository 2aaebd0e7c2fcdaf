/*
 * Keeps an ordered list of controllers for one context and passes each lifecycle call on to them.
 * Context and Enable live on the manager and are pushed to every held controller when set, and to
 * each new one in AddController. Update and FixedUpdate do nothing while the manager is disabled;
 * onCVisible, Reset, Save and Load run regardless. Save and Load walk the list in the same order,
 * so saved data reads back correctly only into a manager holding the same controllers in the same
 * order.
 */
using System.Collections.Generic;
using System.IO;

namespace xGameUtility
{
    /// <summary>
    /// Holds the controllers of one context and passes each call on to all of them in the order
    /// they were added. A controller added here gets the manager's context and enabled state.
    /// </summary>
    public class TControllerManager<T> where T : class
    {
        /// <summary>
        /// The order of this list is the order of every call passed on and of the saved data.
        /// </summary>
        protected List<IController<T>> m_listControllers = new List<IController<T>>();
        private T m_context;
        private bool m_bEnable = true;

        public T Context
        {
            get { return m_context; }
            set
            {
                m_context = value;
                for (int i = 0; i < m_listControllers.Count; ++i)
                {
                    m_listControllers[i].Context = m_context;
                }
            }
        }

        public bool Enable
        {
            get { return m_bEnable; }
            set
            {
                m_bEnable = value;
                for (int i = 0; i < m_listControllers.Count; ++i)
                {
                    m_listControllers[i].Enable = m_bEnable;
                }
            }
        }

        /// <summary>
        /// False for null or for a controller that is already held.
        /// </summary>
        public bool AddController(IController<T> controller)
        {
            if (controller == null || m_listControllers.Contains(controller))
            {
                return false;
            }

            // The context is assigned only when it differs by reference, so a controller already
            // bound to it is not set again. Enable is always overwritten with the manager's value.
            if (!ReferenceEquals(controller.Context, m_context))
            {
                controller.Context = m_context;
            }
            controller.Enable = m_bEnable;
            m_listControllers.Add(controller);
            return true;
        }

        /// <summary>
        /// The first controller of type TController, or null.
        /// </summary>
        public TController GetController<TController>() where TController : class, IController<T>
        {
            for (int i = 0; i < m_listControllers.Count; ++i)
            {
                // Because this is an "as" test, a subclass of TController also matches, and the
                // earliest added one is returned.
                TController controller = m_listControllers[i] as TController;
                if (controller != null)
                {
                    return controller;
                }
            }
            return null;
        }

        public void Update(float fElpaseTime)
        {
            // While the manager is disabled, no controller is ticked, whatever its own Enable
            // says.
            if (!m_bEnable)
            {
                return;
            }
            for (int i = 0; i < m_listControllers.Count; ++i)
            {
                // Each controller's int result is discarded here.
                m_listControllers[i].Update(fElpaseTime);
            }
        }

        public void FixedUpdate(float fElpaseTime)
        {
            if (!m_bEnable)
            {
                return;
            }
            for (int i = 0; i < m_listControllers.Count; ++i)
            {
                m_listControllers[i].FixedUpdate(fElpaseTime);
            }
        }

        public void onCVisible(bool bCVisible)
        {
            for (int i = 0; i < m_listControllers.Count; ++i)
            {
                m_listControllers[i].onCVisible(bCVisible);
            }
        }

        public void Reset()
        {
            for (int i = 0; i < m_listControllers.Count; ++i)
            {
                m_listControllers[i].Reset();
            }
        }

        /// <summary>
        /// Disposes every controller (recycling them when asked) and lets them all go.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
            for (int i = 0; i < m_listControllers.Count; ++i)
            {
                m_listControllers[i].Dispose(bShouldRecycle);
            }
            // The Context and Enable values stay on the manager after the list is emptied, so
            // controllers added later still get them.
            m_listControllers.Clear();
        }

        public void Save(BinaryWriter bw)
        {
            for (int i = 0; i < m_listControllers.Count; ++i)
            {
                m_listControllers[i].Save(bw);
            }
        }

        public bool Load(BinaryReader br)
        {
            for (int i = 0; i < m_listControllers.Count; ++i)
            {
                // Stops at the first controller that fails. Later controllers read nothing, and
                // the reader stays wherever the failing one left it.
                if (!m_listControllers[i].Load(br))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
