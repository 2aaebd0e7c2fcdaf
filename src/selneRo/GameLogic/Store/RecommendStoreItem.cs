/*
 * Holds one recommended store entry, identified by the item id given to the constructor, plus a
 * list of tag records. Each tag appears at most once because AddTagInfo replaces any record with
 * the same tag. Lookups return null for an absent tag, and HasTag and IsValidTag both build on
 * that lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace selneRo.GameLogic.Store
{
    public class RecommendStoreItem : BaseStoreItem
    {
        public int sort
        {
            get; internal set;
        }

        List<StoreItemTagInfo> mTagInfoList = new List<StoreItemTagInfo>();

        public RecommendStoreItem(int itemId)
        {
            this.itemID = itemId;
        }

        public void AddTagInfo(StoreItemTagInfo info)
        {
            if (info == null) return;

            // A record whose tag is already present is overwritten in place and keeps its
            // position. Null input is ignored.
            int index = mTagInfoList.FindIndex(x => x.tag == info.tag);
            if (index >= 0)
            {
                mTagInfoList[index] = info;
            }
            else
            {
                mTagInfoList.Add(info);
            }
        }

        public void RemoveTagInfo(StoreItemTagInfo info)
        {
            if (info == null) return;

            int index = mTagInfoList.FindIndex(x => x.tag == info.tag);
            if (index >= 0)
            {
                mTagInfoList.RemoveAt(index);
            }
        }

        public StoreItemTagInfo GetTagInfo(Tag tag)
        {
            return mTagInfoList.Find(info => info.tag == tag);
        }

        public bool HasTag(Tag tag)
        {
            return GetTagInfo(tag) != null;
        }

        public bool IsValidTag(Tag tag)
        {
            // An absent tag counts as invalid, so this is false both for a missing tag and for a
            // present one whose isValid is false.
            StoreItemTagInfo info = GetTagInfo(tag);
            if (info == null)
            {
                return false;
            }

            return info.isValid;
        }
    }
}
