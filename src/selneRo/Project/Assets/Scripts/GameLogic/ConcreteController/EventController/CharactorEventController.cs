/*
 * A DynamicCharactor controller that only holds the context it is given: Save and Load do nothing
 * with the stream, both updates return 0, and Dispose just clears the context.
 */
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EventController
{
    /// <summary>
    /// Unlike the pooled renderer controller, this class is never recycled; Dispose ignores
    /// bShouldRecycle.
    /// </summary>
    public class CharactorEventController : xGameUtility.IDisposable2, xGameUtility.IController<DynamicCharactor>
    {
        DynamicCharactor m_context;

        public void Save(System.IO.BinaryWriter bw)
        {

        }

        public bool Load(System.IO.BinaryReader br)
        {
            // Reports success without reading, so nothing is taken from the stream.
            return true;
        }

        public DynamicCharactor Context
        {
            get
            {
                return m_context;
            }
            set
            { 
                m_context = value;
            }
        }

        public int Update(float fElpaseTime)
        {
            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable
        {
            get;
            set;
        }

        public void onCVisible(bool bCVisible)
        {

        }

        public void Reset() { }
        

        // 释放资源
        public void Dispose(bool bShouldRecycle)
        {
            Context = null;
        }
    }
}
