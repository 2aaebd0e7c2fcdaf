/*
 * Each frame, counts how many of the first three child slots under a target transform hold an item
 * (ID above 0). When that count changes, it shifts the target horizontally: exactly two items move
 * it to x 125, and one or three move it to x 0. A count of 0 is remembered but leaves the position
 * unchanged. Awake copies the target and the enabled flag from an optional config component, and
 * Start caches the slots.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class Shop_CenterLine : MonoBehaviour
    {
        private const int MAX_LENGTH = 3;
        private const float OFFSET_X = 125f;

        public Transform needCenteredTrans;

        private BattleShopSlotDisplay[] mChildrenSlot;

        private int mTempCounter;
        private int mActiveNum;


        private void Awake()
        {
            XDataShop_CenterLine mono = this.GetComponent<XDataShop_CenterLine>();
            if(mono != null)
            {
                this.enabled = mono.enabled;
                needCenteredTrans = mono.needCenteredTrans;
            }
        }

        void Start()
        {
            if (null == needCenteredTrans)
            {
                this.enabled = false;
                return;
            }
            // At most three children are cached; children without a slot component are stored as
            // null and skipped in Update.
            int childCount = Mathf.Min(MAX_LENGTH, needCenteredTrans.childCount);
            mChildrenSlot = new BattleShopSlotDisplay[childCount];
            for (int i = 0; i < childCount; i++)
            {
                mChildrenSlot[i] = needCenteredTrans.GetChild(i).GetComponent<BattleShopSlotDisplay>();
            }
        }

        void Update()
        {
            // Without cached slots there is nothing to count, so the component turns itself off.
            if (mChildrenSlot == null)
            {
                this.enabled = false;
                return;
            }
            mTempCounter = 0;
            for (int i = 0; i < mChildrenSlot.Length; i++)
            {
                if (mChildrenSlot[i] != null && mChildrenSlot[i].ItemID > 0)
                {
                    mTempCounter++;
                }
            }
            SetCurrentActiveNum(mTempCounter);
        }

        private void SetCurrentActiveNum(int num)
        {
            // mActiveNum starts at 0, so nothing moves until at least one slot holds an item.
            if (num == mActiveNum || null == needCenteredTrans)
            {
                return;
            }
            mActiveNum = num;
            if (mActiveNum > 0)
            {
                if (mActiveNum == 2)
                {
                    needCenteredTrans.localPosition = new Vector3(OFFSET_X, needCenteredTrans.localPosition.y, needCenteredTrans.localPosition.z);
                }
                else
                {
                    needCenteredTrans.localPosition = new Vector3(0, needCenteredTrans.localPosition.y, needCenteredTrans.localPosition.z);
                }
            }
        }
    }
}
