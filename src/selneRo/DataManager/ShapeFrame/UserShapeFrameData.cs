/*
 * Tracks the player's owned decoration frames and the frame used in each of three slots (head,
 * loading and rank). Each slot is a TSimpleNotifier that starts at 0. Server notifications pass
 * frame IDs to _AddFrame, which looks each one up in BattlePropManager. It files the ID under the
 * prop's SubClass cast to PropSubClass_Decoration, and also in a flat list, keeping each ID at
 * most once in each. The init notification clears both collections first, while the add
 * notification appends. The getters return array copies, so callers cannot change the stored
 * lists.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;


namespace selneRo.DataManager.ShapeFrame
{
    public class UserShapeFrameData
    {
        private TSimpleNotifier<int> mUsingHeadFrame = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<int> mUsingLoadingFrame = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<int> mUsingRankFrame = new TSimpleNotifier<int>(0);

        private Dictionary<PropSubClass_Decoration, List<int>> mOwnedFrameList = new Dictionary<PropSubClass_Decoration, List<int>>();
        private List<int> mAllOwnedFrames = new List<int>();

        public TSimpleNotifier<int> UsingHeadFrame
        {
            get { return mUsingHeadFrame; }
        }

        public TSimpleNotifier<int> UsingLoadingFrame
        {
            get { return mUsingLoadingFrame; }
        }

        public TSimpleNotifier<int> UsingRankFrame
        {
            get { return mUsingRankFrame; }
        }

        /// <summary>
        /// Returns null rather than an empty array for a type with no owned frames yet, so callers
        /// must check for null.
        /// </summary>
        public int[] GetFrameListByType(PropSubClass_Decoration frameType)
        {
            if (!mOwnedFrameList.ContainsKey(frameType))
            {
                return null;
            }
            return mOwnedFrameList[frameType].ToArray();
        }

        public int[] GetAllFrameList()
        {
            return mAllOwnedFrames.ToArray();
        }

        #region
        internal void OnServerNotifyInitFrameList(List<int> list)
        {
            // A null list leaves the previously owned frames untouched instead of clearing them.
            if (list == null)
            {
                return;
            }
            // Both collections are cleared together so the per-type groups and the flat list stay
            // in step after a re-init.
            mOwnedFrameList.Clear();
            mAllOwnedFrames.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                int frameID = list[i];
                _AddFrame(frameID);
            }
        }

        internal void OnServerNotifyAddFrame(List<int> list)
        {
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                int frameID = list[i];
                _AddFrame(frameID);
            }
        }
        #endregion

        private void _AddFrame(int frameID)
        {
            // An ID that BattlePropManager does not know is dropped from both collections without
            // any log.
            BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(frameID);
            if (prop == null)
            {
                return;
            }
            // The group comes from the prop's SubClass value. A frame whose SubClass is not a
            // defined decoration value still gets its own group under that cast number.
            PropSubClass_Decoration type = (PropSubClass_Decoration)prop.SubClass;
            if (!mOwnedFrameList.ContainsKey(type))
            {
                mOwnedFrameList.Add(type, new List<int>());
            }
            if (!mOwnedFrameList[type].Contains(frameID))
            {
                mOwnedFrameList[type].Add(frameID);
            }
            if (!mAllOwnedFrames.Contains(frameID))
            {
                mAllOwnedFrames.Add(frameID);
            }
        }
    }
}
