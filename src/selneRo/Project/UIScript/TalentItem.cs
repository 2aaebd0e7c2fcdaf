/*
 * Fills one talent tile. The first overload stores the id and writes the talent's name into the
 * "Name" label. The second overload also records the talent's state and shows only the child named
 * after that state's enum value. SetActiveEffect switches the "Effect" child separately, so
 * changing the state never touches the effect.
 */
using System;
using UnityEngine;
using selneRo.DataManager.Talent;
using selneRo.GameLogic.Others.TalentSystem;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One talent tile of the talent page: the talent's name in the "Name" label, its state as the
    /// child named after the state (e.g. "Actived"), and the unlock effect child "Effect".
    /// </summary>
    public class TalentItem : MonoBehaviour
    {
        public int talentID;

        private HeroTalentState mCurrentTalentState = HeroTalentState.None;

        public HeroTalentState CurrentTalentState
        {
            get { return mCurrentTalentState; }
        }

        public void UpdateTalentItemInfo(int talentId)
        {
            talentID = talentId;

            // If either the "Name" child or its UILabel is missing, the lookup still runs but
            // nothing is written.
            TalentData data = TalentDataManager.GetInstance().GetDataByTalentID(talentId);
            Transform name = transform.Find("Name");
            UILabel lbName = name != null ? name.GetComponent<UILabel>() : null;
            if (lbName != null)
            {
                // An unknown id returns null data, which blanks the label instead of leaving the
                // previous talent's name.
                lbName.text = data != null ? data.Name : string.Empty;
            }
        }

        public void UpdateTalentItemInfo(int talentId, HeroTalentState talentState)
        {
            UpdateTalentItemInfo(talentId);

            // The state is stored even when no child matches it.
            mCurrentTalentState = talentState;
            // Every enum value is visited, so the child of the previous state is switched off.
            // Values with no child of that name are skipped.
            foreach (HeroTalentState state in Enum.GetValues(typeof(HeroTalentState)))
            {
                Transform stateObj = transform.Find(state.ToString());
                if (stateObj != null)
                {
                    stateObj.gameObject.SetActive(state == talentState);
                }
            }
        }

        public void SetActiveEffect(bool bActive)
        {
            Transform effect = transform.Find("Effect");
            if (effect != null)
            {
                effect.gameObject.SetActive(bActive);
            }
        }
    }
}
