/*
 * Holds the currently selected hero skin id in one static TSimpleNotifier shared by all store skin
 * items, which register through AddSelectionListener and read the first argument as the new id; -1
 * means nothing is selected.
 */
using UnityEngine.Events;
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class StoreSkinSelection
    {
        //当前选择的武将皮肤ID
        private static TSimpleNotifier<int> curSelectSkinID = new TSimpleNotifier<int>(-1);

        public static int CurSelectSkinID
        {
            get { return curSelectSkinID.Value; }
        }

        public static void SelectItem(int skinId)
        {
            curSelectSkinID.Value = skinId;
        }

        public static void AddSelectionListener(UnityAction<int, int> listener)
        {
            // A null listener is ignored rather than registered.
            if (listener == null)
            {
                return;
            }
            curSelectSkinID.AddListener(listener);
        }

        public static void RemoveSelectionListener(UnityAction<int, int> listener)
        {
            if (listener == null)
            {
                return;
            }
            curSelectSkinID.RemoveListener(listener);
        }

        public static void Clear()
        {
            curSelectSkinID.Value = -1;//没有任何选择状态
        }
    }

}
