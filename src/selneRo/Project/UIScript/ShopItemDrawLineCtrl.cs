/*
 * Draws the combination tree for a selected battle shop item across three columns of slots. Each
 * slot takes its row from its parent's name and its column from its own name, and owns three line
 * objects. When the selection event names this slot's item, it hides every line from the last
 * drawing and tells all slots to clear their predecessor lists. PreLine then walks left
 * recursively through ingredients and NextLine walks right recursively through the items this one
 * builds into, lighting and sizing lines and recording links in PreNodeList. A static list gathers
 * every line lit in the current drawing, so they can be hidden later and shared vertical lines are
 * grown rather than reset.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.DataManager.Item;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class ShopItemDrawLineCtrl : MonoBehaviour
    {
        public GameObject line0;
        public GameObject line1;
        public GameObject line2;
        /// <summary>
        /// Static and shared by all slots: every line object lit in the current drawing. PreLine
        /// checks membership here to tell whether a line2 is being touched for the first time in
        /// this drawing.
        /// </summary>
        private static List<GameObject> _lineList = new List<GameObject>();

        private Transform _cachedTrans;
        private int _curSlotRowIndex = 0;
        private int _curSlotColumnIndex = 0;

        private Transform _cachedParentTrans;
        private BattleShopSlotDisplay _shopSlot;
        //for draw lines
        private List<ShopItemDrawLineCtrl> _preNodeList = new List<ShopItemDrawLineCtrl>();
        /// <summary>
        /// Columns run from 0 to 2, so NextLine works only from columns 0 and 1, and PreLine only
        /// from columns 1 and 2.
        /// </summary>
        private static int MaxSlotColumnNum = 3;

        public int CurSlotRowIndex
        {
            get { return _curSlotRowIndex; }
        }

        public int CurSlotColumnIndex
        {
            get { return _curSlotColumnIndex; }
        }

        public Transform CachedTrans
        {
            get
            {
                if (null == _cachedTrans)
                {
                    _cachedTrans = this.transform;
                }
                return _cachedTrans;
            }
        }

        public Transform ParentTrans
        {
            get
            {
                if (null == _cachedParentTrans)
                {
                    _cachedParentTrans = this.CachedTrans.parent;
                }
                return _cachedParentTrans;
            }
        }

        private void Awake()
        {
            XDataShopItemDrawLineCtrl meta = this.GetComponent<XDataShopItemDrawLineCtrl>();
            if(meta != null)
            {
                this.enabled = meta.enabled;
                line0 = meta.line0;
                line1 = meta.line1;
                line2 = meta.line2;
            }

            _shopSlot = GetComponent<BattleShopSlotDisplay>();
            this.InitColumn();
            UIHelper.CheckComponent(_shopSlot);
            UIHelper.CheckComponent(line0);
            UIHelper.CheckComponent(line1);
            UIHelper.CheckComponent(line2);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_OnSelectItem, OnItemSelected);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_OnDrawLineStart, _OnDrawLineStart);
        }

        void Start()
        {
            
        }

        private void OnDestroy()
        {
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_OnSelectItem, OnItemSelected);
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_OnDrawLineStart, _OnDrawLineStart);
        }

        private void InitColumn()
        {
            // TryParse leaves 0 when a name is not a number, so a non-numeric row or column name
            // counts as 0.
            int.TryParse(this.CachedTrans.parent.name, out _curSlotRowIndex);
            int.TryParse(this.CachedTrans.name, out _curSlotColumnIndex);
        }

        public int ItemID
        {
            get
            {
                // Without a slot component the ID reads as 0.
                if(null == _shopSlot) return 0;
                return _shopSlot.ItemID;
            }
        }

        public List<ShopItemDrawLineCtrl> PreNodeList
        {
            get { return _preNodeList; }
        }

        /// <summary>
        /// Hides every line from the current drawing and forgets them; null entries are skipped.
        /// </summary>
        public static void ClearLine()
        {
            for(int i = 0; i < _lineList.Count; ++i)
            {
                if(null != _lineList[i])
                {
                    _lineList[i].SetActive(false);
                }
            }
            _lineList.Clear();
        }

        private void OnItemSelected(object param)
        {
            BattleShopDefines.SelectItemParam itemParam = param as BattleShopDefines.SelectItemParam;
            // Every slot receives this event, but only the shop slot whose item matches draws, so
            // one selection yields one drawing.
            if(null != itemParam && itemParam.belongType == BattleShopDefines.ItemBelongType.ShopItem && itemParam.ItemTemplateID == this.ItemID)
            {
                for(int i = 0; i < _lineList.Count; ++i)
                {
                    if(null != _lineList[i]) _lineList[i].SetActive(false);
                }
                _lineList.Clear();
                // Raised before the walks so every slot, this one included, empties its
                // PreNodeList before the walks refill it.
                UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleShop_OnDrawLineStart, null);
                // Ingredients are drawn first, then products; both walks share _lineList, so a
                // line lit by one side is not reset by the other.
                PreLine(this);
                NextLine(this);

                // Once this is raised, the PreNodeList links for the whole drawing are complete.
                UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleShop_OnDrawLineFinish, null);
            }
        }

        private void _OnDrawLineStart(object param)
        {
            _preNodeList.Clear();
        }


        private void PreLine(ShopItemDrawLineCtrl itemUI)
        {
            // Items without combination data draw nothing on either side.
            ShopItemCombinationData data = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(itemUI.ItemID);
            if (data == null)
                return;
            // Column 0 has no ingredient column to its left.
            if (itemUI.CurSlotColumnIndex > 0)
            {
                int preline = itemUI.CurSlotColumnIndex - 1;
                List<ShopItemDrawLineCtrl> preNodeList = TSingleton<BattleShopUIHelper>.GetInstance().GetDrawLinesByColum(preline);
                // Rounded to an int; the horizontal line width and the vertical line's x offset
                // below are both derived from it.
                int gap = (int)TSingleton<BattleShopUIHelper>.GetInstance().GetDistBetweenTwoColumns();
                for (int index = 0; index < data.CombinItems.Count; ++index)
                {
                    for(int i = 0; i < preNodeList.Count; ++i)
                    {
                        if(data.CombinItems[index] == preNodeList[i].ItemID)
                        {
                            preNodeList[i].line1.SetActive(true);
                            // Width is gap - 111; for example, a gap of 300 gives 189.
                            preNodeList[i].line1.GetComponent<UISprite>().width = gap - 111;
                            if (_lineList.IndexOf(preNodeList[i].line1) < 0)
                            {
                                _lineList.Add(preNodeList[i].line1);
                            }
                            Vector3 vec1 = preNodeList[i].line2.transform.localPosition;
                            // On the first touch in this drawing, the vertical line collapses to a
                            // point at y 1 so the growth below starts fresh. Later touches keep
                            // the span built for earlier products of the same ingredient.
                            if (_lineList.IndexOf(preNodeList[i].line2) < 0)
                            {
                                vec1.y = 1;
                                preNodeList[i].line2.GetComponent<UISprite>().height = 0;
                            }
                            vec1.x = gap - 69;
                            Vector3 vec2 = itemUI.ParentTrans.localPosition;
                            // Positive when this item's row sits above the ingredient's row,
                            // negative when it sits below.
                            int dist = (int)(vec2.y - preNodeList[i].ParentTrans.localPosition.y);
                            if (dist > 0)
                            {
                                // The code treats vec1.y as the top of line2 and vec1.y minus
                                // height as its bottom, and this branch raises the top to reach
                                // dist. For example, a fresh line at y 1 with height 0 and dist 80
                                // becomes height 79 at y 80.
                                if (vec1.y < dist)
                                {
                                    preNodeList[i].line2.GetComponent<UISprite>().height = preNodeList[i].line2.GetComponent<UISprite>().height + dist - (int)vec1.y;
                                    vec1.y = dist;
                                }

                            }
                            else 
                            {
                                // The bottom of the line, extended downward if dist lies below it.
                                // Continuing the example, a second product at dist -40 finds the
                                // bottom at 80 - 79 = 1, so height becomes 79 + 1 + 40 = 120,
                                // spanning from 80 down to -40.
                                int min = (int)vec1.y - preNodeList[i].line2.GetComponent<UISprite>().height;
                                if (dist < min)
                                {
                                    preNodeList[i].line2.GetComponent<UISprite>().height = preNodeList[i].line2.GetComponent<UISprite>().height + min - dist;
                                }
                            }

                            preNodeList[i].line2.transform.localPosition = vec1;
                            if (_lineList.IndexOf(preNodeList[i].line2) < 0)
                            {
                                _lineList.Add(preNodeList[i].line2);
                            }
                            preNodeList[i].line2.SetActive(true);
                            // Recursion lets the ingredient draw its own ingredients one column
                            // further left.
                            PreLine(preNodeList[i]);
                            // The link is recorded after the recursion, so deeper predecessors are
                            // listed on the ingredient rather than here.
                            itemUI.PreNodeList.Add(preNodeList[i]);
                        }
                    }
                }
                // line0 lights whenever the recipe lists any ingredient, even if none of them was
                // found in the previous column.
                if(data.CombinItems.Count > 0)
                {
                    itemUI.line0.SetActive(true);
                    if (_lineList.IndexOf(itemUI.line0) < 0)
                    {
                        _lineList.Add(itemUI.line0);
                    }
                }

            }
        }

        private void NextLine(ShopItemDrawLineCtrl itemUI)
        {
            ShopItemCombinationData data = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(itemUI.ItemID);
            if (data == null)
                return;
            // Only columns 0 and 1 have a column to their right.
            if (itemUI.CurSlotColumnIndex < MaxSlotColumnNum - 1)
            {
                int nextline = itemUI.CurSlotColumnIndex + 1;
                List<ShopItemDrawLineCtrl> nextNodeList = TSingleton<BattleShopUIHelper>.GetInstance().GetDrawLinesByColum(nextline);
                // Both start at this item's row y. After the loop, max holds the lowest matched
                // row y and min the highest, so min > max means the line must span a height.
                int max = (int)itemUI.ParentTrans.localPosition.y;
                int min = (int)itemUI.ParentTrans.localPosition.y;
                for (int index = 0; index < data.CanCombin.Count; ++index)
                {
                    for (int i = 0; i < nextNodeList.Count; ++i)
                    {
                        if (data.CanCombin[index] == nextNodeList[i].ItemID)
                        {
                            // Each product's line0 is lit here, even when that product has no
                            // further recipe.
                            nextNodeList[i].line0.SetActive(true);
                            if (_lineList.IndexOf(nextNodeList[i].line0) < 0)
                            {
                                _lineList.Add(nextNodeList[i].line0);
                            }
                            if (max > nextNodeList[i].ParentTrans.localPosition.y)
                            {
                                max = (int)nextNodeList[i].ParentTrans.localPosition.y;
                            }
                            if (min < nextNodeList[i].ParentTrans.localPosition.y)
                            {
                                min = (int)nextNodeList[i].ParentTrans.localPosition.y;
                            }
                            // Recursion lets the product draw what it builds into further right.
                            NextLine(nextNodeList[i]);
                            // The Contains check means a pair reached more than once during the
                            // walk is linked only once.
                            if (!nextNodeList[i].PreNodeList.Contains(itemUI))
                            {
                                nextNodeList[i].PreNodeList.Add(itemUI);
                            }
                        }
                    }
                }
                // line1 lights whenever any product is listed, even if none was found in the next
                // column.
                if(data.CanCombin.Count > 0)
                {
                    int gap = (int)TSingleton<BattleShopUIHelper>.GetInstance().GetDistBetweenTwoColumns();
                    itemUI.line1.SetActive(true);
                    itemUI.line1.GetComponent<UISprite>().width = gap - 111;
                    if (_lineList.IndexOf(itemUI.line1) < 0)
                    {
                        _lineList.Add(itemUI.line1);
                    }
                    // A vertical line is placed only when the matched rows and this row differ in
                    // height. For example, with this row at y 0 and products at 100 and -50, min
                    // is 100 and max is -50, so line2 goes to y 100 with height 150.
                    if (min > max)
                    {
                        Vector3 vec = itemUI.line2.transform.localPosition;
                        // The same x as the vertical lines placed by PreLine; for example, a gap
                        // of 300 gives 231.
                        vec.x = gap - 69;
                        vec.y = min - itemUI.ParentTrans.localPosition.y;
                        itemUI.line2.transform.localPosition = vec;
                        itemUI.line2.GetComponent<UISprite>().height = min - max;
                        itemUI.line2.SetActive(true);
                        if (_lineList.IndexOf(itemUI.line2) < 0)
                        {
                            _lineList.Add(itemUI.line2);
                        }
                    }
                }
            }
        }
    }
}
