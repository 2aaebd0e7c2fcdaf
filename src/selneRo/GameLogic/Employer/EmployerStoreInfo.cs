/*
 * Holds one employer-store record: a key, a version and an item list kept both as the encoded
 * string and as parsed EmployerStoreItemInfo entries. Setting strItemList reparses the items.
 * LoadFormFile and ToStringArray map the record to and from three file fields, in the order key,
 * item string, version.
 */
using System.Collections.Generic;
using selneRo.GameLogic.ConfigFile;
using xGameUtility;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.GameLogic.GameHallLogic;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager;
using System;

namespace selneRo.GameLogic.Employer
{
	public class EmployerStoreInfo
	{
		public int key
		{
			get; internal set;
		}

		public int version
		{
			get; internal set;
		}

		public List<EmployerStoreItemInfo> itemList
		{
			get { return  mItemList;}
		}

		internal string strItemList
		{
            get { return mStrItemList; }
            set
            {
                mStrItemList = value;
                InitItemList(mStrItemList);
            }
		}
	
		/// <summary>
		/// Returns a shared buffer that the next call clears and refills. Callers must copy it if
		/// they need the items of two types at once.
		/// </summary>
		public  List<EmployerStoreItemInfo> GetItemList(int type)
		{
			mTempItemList.Clear ();
			for (int i = 0; i < mItemList.Count; i++) 
			{
				if(mItemList[i].itemType == type)
				{
					mTempItemList.Add(mItemList[i]);
				}
			}
			return mTempItemList;
		}

        /// <summary>
        /// Entries are separated by '|' and fields by '_'. The first field goes to the constructor,
        /// the second to commissionCount and the third to validTime. Example:
        /// "1001_2_3600|x_5|1002" yields two items, 1001 with both extras and 1002 with neither;
        /// "x_5" is skipped because its first field is not an integer. A null or empty string
        /// leaves the previous items in place.
        /// </summary>
        private void InitItemList(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            mItemList.Clear();
            string[] items = str.Split('|');
            for (int i = 0; i < items.Length; i++)
            {
                EmployerStoreItemInfo info = null;
                string[] info_split = items[i].Split('_');
                int value;
                if (info_split.Length > 0 && int.TryParse(info_split[0], out value))
                {
                    info = new EmployerStoreItemInfo(value);
                    if (info_split.Length > 1 && int.TryParse(info_split[1], out value))
                    {
                        info.commissionCount = value;
                    }
                    if (info_split.Length > 2 && int.TryParse(info_split[2], out value))
                    {
                        info.validTime = value;
                    }
                    mItemList.Add(info);
                }
            }
        }

		/// <summary>
		/// Refills and returns the same array on each call, so an array returned earlier changes
		/// too.
		/// </summary>
		internal string[] ToStringArray()
		{
			mStringArray [0] = key.ToString ();
			mStringArray [1] = strItemList;
			mStringArray [2] = version.ToString ();
			return mStringArray;
		}

		internal void LoadFormFile(string[] node)
		{
			if (node == null) 
			{
				return;
			}

			key = (int)ConfigFileHelper.Parse (node, 0, 0);
			// Assigning through the property reparses the item list at load time.
			strItemList = (string)ConfigFileHelper.Parse (node, 1, string.Empty);
			version = (int)ConfigFileHelper.Parse (node, 2, 0);

		}

        #region private members
        private string mStrItemList;
        private List<EmployerStoreItemInfo> mItemList = new List<EmployerStoreItemInfo>();
        private string[] mStringArray = new string[3];
        private List<EmployerStoreItemInfo> mTempItemList = new List<EmployerStoreItemInfo>();
        #endregion
	}

}
