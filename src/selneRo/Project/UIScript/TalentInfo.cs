/*
 * Fills and drives a hero's talent board: ShowTalentInfo puts talent ids on the tiles,
 * SetTalentItemsState and SetTalentItemState set their states, DefaultSelectedTalentItem picks
 * one, and SetFrameState dims each tier's frame. Each method first goes through _GetItems, which
 * finds the tiles once, caches them and hooks their clicks, so a tile can raise OnClickTalentItem
 * as soon as any method has run. A selection made in code is routed through the same click path as
 * a real tap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager.Talent;
using selneRo.GameLogic.Others.TalentSystem;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// The talent board of a hero page: the TalentItem tiles under this object, placed by their
    /// talent's Position (1-based, in child order), and the frame of each tier (cluster) at
    /// "TalentFrame_&lt;cluster&gt;/TalentFrame", whose alpha shows the tier's state. A click on a
    /// tile is passed on through OnClickTalentItem.
    /// </summary>
    public class TalentInfo : MonoBehaviour
    {
        /// <summary>
        /// A taken tier is dimmed to 0.15 and an open tier is brightest at 0.8; future and locked
        /// tiers share 0.4.
        /// </summary>
        private const float ACTIVED_ALPHA = 0.15f;
        private const float CAN_ACTIVED_ALPHA = 0.8f;
        private const float FUTURE_ACTIVED_ALPHA = 0.4f;
        private const float LOCK_ALPHA = 0.4f;

        public event Action<TalentItem> OnClickTalentItem;

        /// <summary>
        /// Filled on the first _GetItems call and never refreshed, so tiles added under this object
        /// later are not seen.
        /// </summary>
        private TalentItem[] mTalentItems;

        public void ShowTalentInfo(List<TalentData> list)
        {
            TalentItem[] items = _GetItems();
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                int position = list[i].Position;
                // Positions are 1-based, so with 4 tiles a Position of 0 or 5 is skipped; if two
                // talents share a position, the later one in the list wins.
                if (position <= 0 || position > items.Length)
                {
                    continue;
                }
                items[position - 1].UpdateTalentItemInfo(list[i].TalentID);
            }
        }

        /// <summary>
        /// Every tile takes its talent's state in the hero's talents; NotActive with none.
        /// </summary>
        public void SetTalentItemsState(HeroTalentInfo heroTalentInfo)
        {
            TalentItem[] items = _GetItems();
            for (int i = 0; i < items.Length; i++)
            {
                int talentId = items[i].talentID;
                // A null hero info shows every tile as NotActive.
                HeroTalentState state = heroTalentInfo != null ? heroTalentInfo.GetTalentState(talentId) : HeroTalentState.NotActive;
                items[i].UpdateTalentItemInfo(talentId, state);
            }
        }

        public void SetTalentItemState(int talentID, HeroTalentState state)
        {
            TalentItem[] items = _GetItems();
            for (int i = 0; i < items.Length; i++)
            {
                // There is no break, so every tile carrying this id is updated.
                if (items[i].talentID == talentID)
                {
                    items[i].UpdateTalentItemInfo(talentID, state);
                }
            }
        }

        /// <summary>
        /// Selects the first tile that can be taken or is still open, else the last taken one, and
        /// passes it on as clicked.
        /// </summary>
        public void DefaultSelectedTalentItem()
        {
            TalentItem selected = null;
            TalentItem[] items = _GetItems();
            for (int i = 0; i < items.Length; i++)
            {
                HeroTalentState state = items[i].CurrentTalentState;
                // For states Actived, Actived, CanActived, the third tile becomes Selected and is
                // clicked. If no tile is open, the last Actived tile is clicked without changing
                // its state.
                if (state == HeroTalentState.None || state == HeroTalentState.CanActived)
                {
                    items[i].UpdateTalentItemInfo(items[i].talentID, HeroTalentState.Selected);
                    selected = items[i];
                    break;
                }
                if (state == HeroTalentState.Actived)
                {
                    selected = items[i];
                }
            }
            if (selected != null)
            {
                // Goes through the click handler so listeners treat it as a user tap.
                _OnClickItem(selected.gameObject);
            }
        }

        public void SetFrameState(int cluster, HeroTalentState state)
        {
            // For example, cluster 2 looks up "TalentFrame_2/TalentFrame". A missing frame or
            // widget leaves the display unchanged.
            Transform frame = transform.Find(string.Format("TalentFrame_{0}/TalentFrame", cluster));
            UIWidget widget = frame != null ? frame.GetComponent<UIWidget>() : null;
            if (widget == null)
            {
                return;
            }
            // Any state other than the three below keeps the locked alpha.
            float alpha = LOCK_ALPHA;
            if (state == HeroTalentState.Actived)
            {
                alpha = ACTIVED_ALPHA;
            }
            else if (state == HeroTalentState.CanActived)
            {
                alpha = CAN_ACTIVED_ALPHA;
            }
            else if (state == HeroTalentState.FutureActived)
            {
                alpha = FUTURE_ACTIVED_ALPHA;
            }
            widget.alpha = alpha;
        }

        private TalentItem[] _GetItems()
        {
            if (mTalentItems == null)
            {
                // Inactive tiles are included, and the child order returned is what Position
                // indexes into.
                mTalentItems = GetComponentsInChildren<TalentItem>(true);
                for (int i = 0; i < mTalentItems.Length; i++)
                {
                    // Assigning onClick replaces any click handler already on the tile.
                    UIEventListener.Get(mTalentItems[i].gameObject).onClick = _OnClickItem;
                }
            }
            return mTalentItems;
        }

        private void _OnClickItem(GameObject go)
        {
            TalentItem item = go.GetComponent<TalentItem>();
            if (item != null && OnClickTalentItem != null)
            {
                OnClickTalentItem(item);
            }
        }
    }
}
