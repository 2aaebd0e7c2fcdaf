using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Amulet slots of the amulet screen; an amulet row's Equip button puts its amulet into the
    /// slot chosen here. The slot buttons are the children of "Slots", named by slot index.
    /// </summary>
    public class AmuletEquipPanel : NGUIBasePanel
    {
        private int mCurrentSlotIndex = 0;

        public int CurrentSlotIndex
        {
            get { return mCurrentSlotIndex; }
        }

        protected override void Initialize()
        {
            base.Initialize();

            Transform slots = _cachedTransform.Find("Slots");
            if (slots == null)
            {
                return;
            }
            foreach (Transform slot in slots)
            {
                UIEventListener.Get(slot.gameObject).onClick = _OnClickSlot;
            }
        }

        private void _OnClickSlot(GameObject go)
        {
            int index;
            if (int.TryParse(go.name, out index))
            {
                mCurrentSlotIndex = index;
            }
        }
    }
}
