/*
 * Reads the player's weapon list and spreads it across several managers. For each entry Read
 * records the weapon id, copies the attribute id and level onto the matching WeaponData, and
 * passes the end time to TimeLimitItemMgr. Invoke then hands the collected ids to the user's
 * weapon data and to UserItemOwnStateMgr.
 */
using System;
using System.Collections.Generic;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Store;
using xGameUtility;
using UnityEngine;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
	class WeaponListRev : AutoIReceriver<WeaponListRev>,IReceriver
	{
		private List<Int32> mWeaponList = new List<Int32>();

		public bool Read(BaseStructRev mRev)
		{
			try
			{
				// Cleared first so ids from an earlier message do not carry over; the list object
				// itself is reused.
				mWeaponList.Clear();
				// A count of zero or a negative count yields an empty list.
				Int16 nNum = mRev.ReadShort();
				for (int i = 0; i < nNum; i++)
				{
					Int32 nWeaponId = mRev.ReadInt();
					mWeaponList.Add(nWeaponId);
					// Each entry has a fixed layout: int id, int, int end time, int attribute id
					// and byte level. Every field is read so the next entry starts in the right
					// place.
					Int32 bTimeFlag = mRev.ReadInt();
					Int32 indexEndTime = mRev.ReadInt();	
                    
					Int32 nAttrID = mRev.ReadInt();
					byte nAttrLv = mRev.ReadByte();
					WeaponData data = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(nWeaponId);
					if (null != data)
					{
						data.AttributeId = nAttrID;
						data.AttributeLv = nAttrLv;
					}
					else
						Debug.Log("武器Id" + nWeaponId + "不存在");

					// Runs even when the id had no WeaponData, so an unknown weapon is only logged
					// and still gets its end time recorded.
					TSingleton<TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(
						StoreItem.BelongingType.Weapon, nWeaponId, indexEndTime);
				}
			}
			catch (Exception ex)
			{
                // A failure partway through leaves the ids read so far in the list and returns
                // false.
                ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		public void Invoke()
		{
			TSingleton<UserData>.GetInstance().WeaponData.OnServerNotifyInitWeaponList(mWeaponList);
			TSingleton<UserItemOwnStateMgr>.GetInstance().OnServerNotifyInitWeaponList(mWeaponList);
		}

		public bool ShouldInvoke()
		{
			return true;
		}
	}
}
