/*
 * Describes a trigger area: its instance ID, GameObject and transform, a trigger radius, and the
 * character it currently targets. The radius comes from a SphereCollider on the object, and
 * defaults to 1 when there is no object or no such collider.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger
{
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

    public class LevelTriggerData
    {
        protected LevelTriggerData()
        {
        }

        public LevelTriggerData(int iInstanceID, GameObject obj)
        {
            this.InstanceID = iInstanceID;
            _InitGameObject(obj);
        }

        public int InstanceID { get; protected set; }
        public float TriggerRange { get; protected set; }
        public Transform transform { get; protected set; }
        public DynamicCharactor CurrentTarget { get; set; }
        protected GameObject gameObject { get; set; }

        protected void _InitGameObject(GameObject obj)
        {
            this.gameObject = obj;
            if (this.gameObject != null)
            {
                SphereCollider sphereCollider = this.gameObject.GetComponent<SphereCollider>();
                if (sphereCollider != null)
                {
                    // This is the collider's own radius, not scaled by the transform.
                    this.TriggerRange = sphereCollider.radius;
                }
                else
                {
                    this.TriggerRange = 1f;
                }
                this.transform = this.gameObject.transform;
            }
            else
            {
                this.TriggerRange = 1f;
                this.transform = null;
            }
        }
    }
}
