/*
 * Shows one gem page for equipping. Awake copies the slot transforms, their highlight objects and
 * the icon prefab from XDataGemEquipPanel, and makes sure the attribute-total and gem-list
 * components exist. Show(pageId) stores the page ID and starts a coroutine that opens the shared
 * GemListPanel for that page and draws the page's equipped gems. Each entry of a page array is one
 * slot: a positive value is a gem instance ID, and the slot icon, total attribute block and
 * highlight are drawn from it. Clicking a filled slot asks InscriptionSystem to remove that gem
 * temporarily, refreshes the gem list and redraws from TempEquipInscriptionArray. The same redraw
 * happens when the list panel reports an equipped gem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using xGameEngine.DataComponet;
using selneRo.GameLogic;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;


namespace selneRo.Project.UIScript
{
    public class GemEquipPanel : NGUIBasePanel
    {
        private UILabel Name;         //界面标题
        /// <summary>
        /// Taken from the object XDataGemEquipPanel names, and added there when missing, so
        /// _ShowAttrTotal can rely on the component.
        /// </summary>
        private InscriptionPageAttrTotal PageAttr;   //宝石槽属性

        private GemListPanel mGemListPanel;
        /// <summary>
        /// Slot i shows entry i of a page array. Each slot object's name is parsed as its index
        /// when it is clicked.
        /// </summary>
        private Transform[] IconPositions;   //存放宝石图标的位置数组
        /// <summary>
        /// Entry i is switched on and off together with slot i by _SetIconLight.
        /// </summary>
        private GameObject[] mIconLights;    //镶嵌的宝石的高亮底图数组
        private GameObject IconPrefab;   //宝石图标
        
        private bool bInit;
        private GameObject objPageAttrTips;

        public int CurrentGemPageID { get; private set; }

        /// <summary>
        /// Copies references from the sibling XDataGemEquipPanel. Both helper panels are fetched
        /// with GetComponent and added with AddComponent when absent, so they exist after Awake
        /// whenever XDataGemEquipPanel is present.
        /// </summary>
        protected override void Awake()
        {
            XDataGemEquipPanel mScript = GetComponent<XDataGemEquipPanel>();
            if (mScript != null)
            {
                this.enabled = mScript.enabled;
                Name = mScript.Name;

                if (mScript.PageAttr != null)
                {
                    PageAttr = mScript.PageAttr.gameObject.GetComponent<InscriptionPageAttrTotal>();
                    if (PageAttr == null)
                    {
                        PageAttr = mScript.PageAttr.gameObject.AddComponent<InscriptionPageAttrTotal>();
                    }
                }
                
                mGemListPanel = mScript.xGemListPanel.gameObject.GetComponent<GemListPanel>();
                if (mGemListPanel == null)
                {
                    mGemListPanel = mScript.xGemListPanel.gameObject.AddComponent<GemListPanel>();
                }

                IconPositions = mScript.IconPositions;
                mIconLights = mScript.IconLights;
                IconPrefab = mScript.IconPrefab;
            }

            base.Awake();
        }

        /// <summary>
        /// Setup runs on the first Show only. The page ID is stored before the coroutine starts
        /// because _InitWhenShow reads CurrentGemPageID.
        /// </summary>
        public void Show(int pageId)
        {
            base.Show();
            
            if (!bInit)
            {
                _Init();
            }

            CurrentGemPageID = pageId;
            // Started by name, so it can only be stopped by name as well.
            StartCoroutine("_InitWhenShow");
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        private void _Init()
        {
            _InitComponent();
            _InitListener();

            bInit = true;
        }
        
        private void _InitComponent()
        {
            Transform parent = transform;

            // The tips object is shown when the page adds no attributes and hidden otherwise.
            objPageAttrTips = parent.Find("Anchor_Center/Content/Equip/Center/Property/Tips").gameObject;

            //控制界面的Button
            for (int i = 0; i < IconPositions.Length; i++)
            {
                // Every slot routes its click to _OnClickIcon, which receives the slot object, not
                // its icon child.
                UIEventListener.Get(IconPositions[i].gameObject).onClick = _OnClickIcon;
            }
        }

        private void _InitListener()
        {
            if (mGemListPanel != null)
            {
                // The list panel calls back whenever a gem is chosen for equipping, and the
                // callback redraws this panel.
                mGemListPanel.AddOnSelectedEquipGemItemCallback(_OnNotifyEquipGemItem);
            }
        }

        /// <summary>
        /// Undoes the registration made in _InitListener.
        /// </summary>
        private void _RemoveListener()
        {
            if (mGemListPanel != null)
            {
                mGemListPanel.RemoveOnSelectedEquipGemItemCallback(_OnNotifyEquipGemItem);
            }
        }

        private IEnumerator _InitWhenShow()
        {
            if (!bInit)
            {//如果是第一次显示界面，需要等待一帧，让Init()方法执行完
                yield return new WaitForEndOfFrame();
            }

            if (mGemListPanel != null)
            {
                // The list panel is opened for the same page that is drawn next.
                mGemListPanel.Show(CurrentGemPageID);
            }

            _ShowGemPageEquipInfo(CurrentGemPageID);
        }

        /// <summary>
        /// Draws from InscriptionSystem's TempEquipInscriptionArray rather than from the page's
        /// EquipInscriptions. Gems removed or added through the click handlers and the list
        /// callback show up here, and a null array draws nothing.
        /// </summary>
        public void UpdatePanelInfo()
        {
            int[] tempNums = InscriptionSystem.GetInstance().TempEquipInscriptionArray;
            if (tempNums == null)
            {
                return;
            }
            _ShowGemPageInfo(tempNums);
        }

        private void _ShowGemPageEquipInfo(int PageID)
        {
            // A negative page ID draws nothing and leaves the slots as they were.
            if (PageID < 0)
            {
                return;
            }
            InscriptionPage CurrentPage = InscriptionSystem.GetInstance().GetInscriptionPageByID(PageID);
            int[] sArray = CurrentPage.EquipInscriptions;
            if (sArray == null)
                return;

            _ShowGemPageInfo(sArray);
        }

        /// <summary>
        /// Walks the array by slot index, and entries beyond IconPositions are ignored. For a
        /// positive instance ID, the gem is looked up and its icon shown, either by reusing the
        /// slot's first child or by making one from the prefab. A zero or negative entry hides any
        /// existing icon.
        /// </summary>
        private void _ShowGemPageInfo(int[] array)
        {
            if (array == null)
            {
                return;
            }

            //根据实例ID找到宝石的道具ID
            for (int i = 0; i < array.Length; i++)
            {
                //得到IconPositions[i]中镶嵌的宝石
                if (i < IconPositions.Length && IconPositions[i] != null)
                {
                    if (array[i] > 0)
                    {
                        if (IconPositions[i].childCount > 0)
                        {
                            Transform txIcon = IconPositions[i].GetChild(0);
                            if (txIcon != null)
                            {
                                InscriptionItem Item = InscriptionSystem.GetInstance().GetInscriptionItemByInstanceID(array[i]);
                                // An instance ID with no matching item leaves the existing icon in
                                // its previous state.
                                if (Item != null)
                                {

                                    // The reused icon takes its BattleProp from the item itself,
                                    // and hides when the item has none.
                                    BattleProp GemProp = Item.PropItem;
                                    if (GemProp != null)
                                    {
                                        txIcon.gameObject.SetActive(true);
                                        txIcon.GetComponent<InscriptionIcon>().UpdataInscriptionIconInfo(GemProp);
                                    }
                                    else
                                    {
                                        txIcon.gameObject.SetActive(false);
                                    }                                   
                                }
                            }
                        }
                        else
                        {
                            // A newly made icon looks its BattleProp up by item ID instead, and
                            // stays under the slot for later redraws.
                            GameObject IconGo = NGUITools.AddChild(IconPositions[i].gameObject, IconPrefab);
                            if (IconGo != null)
                            {
                                InscriptionItem Item = InscriptionSystem.GetInstance().GetInscriptionItemByInstanceID(array[i]);
                                if (Item != null)
                                {
                                    BattleProp GemProp = BattlePropManager.GetInstance().GetData(Item.ID);
                                    if (GemProp != null)
                                    {
                                        IconGo.SetActive(true);
                                        IconGo.GetComponent<InscriptionIcon>().UpdataInscriptionIconInfo(GemProp);
                                    }
                                    else
                                    {
                                        IconGo.SetActive(false);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (IconPositions[i].childCount > 0)
                        {
                            Transform txIcon = IconPositions[i].GetChild(0);
                            if (txIcon != null)
                            {
                                txIcon.gameObject.SetActive(false);
                            }
                        }
                    }

                }
            }

            // The attribute block and highlights are redrawn from the same array after the icons.
            _ShowAttrTotal(array);
            _SetIconLight(array);
        }

        //显示card槽总共加成的属性
        private void _ShowAttrTotal(int[] array)
        {
            // PageAttr.Show fills AttrCount and UIContents from the array. A count of zero shows
            // the tips and hides every content row, a positive count does the reverse, and any
            // other value changes neither.
            if (PageAttr != null)
            {
                PageAttr.Show(array);
            }

            int attrCount = PageAttr.AttrCount;
            if (attrCount == 0)
            {                
                if (objPageAttrTips != null)
                {
                    objPageAttrTips.SetActive(true);
                }

                for (int i = 0; i < PageAttr.UIContents.Length; i++)
                {
                    GameObject Iconcontents = PageAttr.UIContents[i].gameObject;
                    if (Iconcontents != null)
                    {
                        Iconcontents.SetActive(false);
                    }
                }
            }
            else if (attrCount > 0)//大于0
            {
                if (objPageAttrTips != null)
                {
                    objPageAttrTips.SetActive(false);
                }
                
                for (int i = 0; i < PageAttr.UIContents.Length; i++)
                {
                    GameObject Iconcontents = PageAttr.UIContents[i].gameObject;
                    if (Iconcontents != null)
                    {
                        Iconcontents.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Stops at the shorter of the two arrays: six entries and five highlights switch only the
        /// first five. A positive entry turns its highlight on, 0 turns it off, and a negative
        /// entry leaves it as it was.
        /// </summary>
        private void _SetIconLight(int[] array)
        {
            if (mIconLights == null || array == null)
            {
                return;
            }

            int iLen = mIconLights.Length;
            for (int i = 0, icount = array.Length; i < icount; i++)
            {
                if (i > iLen - 1)
                {
                    break;
                }

                if (array[i] > 0)
                {
                    mIconLights[i].SetActive(true);
                }
                else if (array[i] == 0)
                {
                    mIconLights[i].SetActive(false);
                }
            }
        }

        //******************************************event*********************************************//
        private void _OnClickIcon(GameObject go)
        {
            // The clicked object is the slot, and its first child is the icon. Only an active icon
            // counts as a filled slot.
            Transform txIcon = go.transform;
            if (txIcon.childCount > 0)
            {
                Transform IconPosGo = txIcon.GetChild(0);
                if (IconPosGo != null && IconPosGo.gameObject.activeSelf)
                {
                    // The icon is hidden before its instance ID is checked, so an icon holding ID
                    // 0 still disappears without any removal being sent.
                    IconPosGo.gameObject.SetActive(false);

                    int iIndex = 0;
                    // A slot name that is not an integer makes TryParse yield 0, so the removal
                    // targets slot 0.
                    int.TryParse(txIcon.name, out iIndex);

                    int insID = IconPosGo.GetComponent<InscriptionIcon>().CurrentInsID;
                    if (insID > 0)
                    {
                        // After the temporary removal, the gem list is refreshed for this page and
                        // the slots are redrawn from the temporary array.
                        InscriptionSystem.GetInstance().TempRemoveOneInscriptionInPage(CurrentGemPageID, iIndex);

                        if (mGemListPanel != null)
                        {
                            mGemListPanel.UpdateAllGemTypeList(CurrentGemPageID);
                        }

                        UpdatePanelInfo();
                    }
                }
            }
        }

        /// <summary>
        /// The chosen gem is not used. The whole panel is redrawn from the temporary array instead.
        /// </summary>
        private void _OnNotifyEquipGemItem(InscriptionItem gemItem)
        {
            UpdatePanelInfo();
        }
    }
}
