/*
 * Shows one item from the active hero's OTHERS bag that matches a set class type and subclass,
 * with its icon, frame and count, and uses it on click. Binding waits until the battle-started
 * flag turns true. At that point the component unsubscribes from the flag and listens to every
 * slot of that bag. _ItemChange keeps lastIndex as the slot on display: a change on that slot
 * refreshes or hides it, while a matching item in another slot takes over the display. OnClick
 * sends lastIndex as the slot to use.
 */
using UnityEngine;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

public class BattleItemPro : MonoBehaviour {
    public UISprite itemIcon;
    public UISprite frameIcon;
    public UILabel numLabel;
    private bool haveItem = false;
    private PlayerBag mPack;
    private DynamicCharactor mActor;
    /// <summary>
    /// Filter values copied from XDataBattleItemPro in Awake. An item is shown only when both its
    /// ClassType and its SubClass are equal to them.
    /// </summary>
    private int classType = 0;
    private int subClassType = 0;
    /// <summary>
    /// Index of the slot on display. It starts at -1, so no slot matches it until the first
    /// matching item appears.
    /// </summary>
    private int lastIndex = -1;
    // Use this for initialization
	void Start ()
	{
        UIHelper.CheckComponent(itemIcon);
        UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_ShowPanel, _OnShowBattleShopPanel);
        UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_HidePanel, _OnHideBattleShopPanel);
        LevelInfoManager.GetInstance().m_BattleStarted.AddListener(_OnBattleStartStateChanged);
	}

    void OnDestroy()
    {
        UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_ShowPanel, _OnShowBattleShopPanel);
        UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_HidePanel, _OnHideBattleShopPanel);
        if (mPack != null) {
            // Walks every slot up to MaxCount and skips null ones, mirroring the way the listeners
            // were added.
            for(int i=0;i<mPack.MaxCount;i++)
            {
                if(mPack.getSlot(i)!=null)
                    mPack.getSlot(i).RemoveSlotChangeListener(_ItemChange);
            }
        }
    }
    private void _OnBattleStartStateChanged(bool cur, bool last)
    {
        if (cur)
        {
            // The flag listener is removed before the hero check, so if no active hero exists at
            // that moment the component never binds.
            LevelInfoManager.GetInstance().m_BattleStarted.RemoveListener(_OnBattleStartStateChanged);
            if (BvEventProcess.Instance.CurActiveHero == null)
            {
                return;
            }
            mPack = BattlePlayerBagManager.GetInstance().GetPlayerBag(BvEventProcess.Instance.CurActiveHero.OwnerID, BattleBagType.OTHERS);
            if (mPack != null)
            {
                for (int i = 0; i < mPack.MaxCount; i++)
                {
                    if (mPack.getSlot(i) != null)
                        mPack.getSlot(i).AddSlotChangeListener(_ItemChange);
                }
            }
        }
    }
    private  void _ItemChange(int slotIndex)
    {
        Debug.Log("_ItemChange" + slotIndex);
        PlayerBagSlot slot = mPack.getSlot(slotIndex);
        // A change on the slot already on display either refreshes it or hides everything. Hiding
        // leaves lastIndex as it is, and haveItem false then blocks clicks.
        if (lastIndex == slotIndex)
        {
            if (slot.PropItem != null && slot.ItemCount > 0)
            {
                Debug.Log("_ItemChange" + slot.PropItem.ClassType + "/" + slot.PropItem.SubClass);
                // The display goes away if the slot now holds an item of another class or
                // subclass.
                if ((int)slot.PropItem.ClassType == classType && slot.PropItem.SubClass == subClassType)
                {
                    itemIcon.enabled = true;
                    itemIcon.spriteName = slot.PropItem.Icon;//道具 图标
                    frameIcon.enabled = true;
                    numLabel.enabled = true;
                    numLabel.text = "" + slot.ItemCount;
                
                    haveItem = true;
                    lastIndex = slotIndex;
                }
                else
                {
                    itemIcon.enabled = false;
                    frameIcon.enabled = false;
                    numLabel.enabled = false;
                    haveItem = false;
                }
            }
            else
            {
                itemIcon.enabled = false;
                frameIcon.enabled = false;
                haveItem = false;
                numLabel.enabled = false;
            }
        }
        else if (slot.PropItem != null && slot.ItemCount > 0 && (int)slot.PropItem.ClassType == classType && slot.PropItem.SubClass == subClassType)
        {
            itemIcon.enabled = true;
            itemIcon.spriteName = slot.PropItem.Icon;//道具 图标
            frameIcon.enabled = true;
            numLabel.enabled = true;
            numLabel.text = "" + slot.ItemCount;

            haveItem = true;
            lastIndex = slotIndex;
        }
    }
    void _OnShowBattleShopPanel(object param)
    {
    }

    void _OnHideBattleShopPanel(object param)
    {
    }
    
    void OnClick()
    {
        if (!haveItem) return;
        int mainHeroId = LevelInfoManager.GetInstance().GetTeamActiveHeroID(LevelInfoManager.GetInstance().PlayerTeamID);
        DynamicCharactor ac = DynamicCharactorMgr.GetInstance().FindCharactor(mainHeroId);
        if (ac != null && ac.Alive.Value)
        {
            // Uses the bag type and the slot on display, so clicks act on the same slot the icon
            // shows.
            CombatStrategy.GetInstance().EventProcesser.RequestUseItem(ac, (int)BattleBagType.OTHERS, lastIndex, (short)0, (short)0);
        }
    }
    /// <summary>
    /// Runs before Start, so XDataBattleItemPro values replace inspector values. Its num field
    /// feeds numLabel.
    /// </summary>
    void Awake()
    {
        XDataBattleItemPro dd = this.GetComponent<XDataBattleItemPro>();
        if (dd != null)
        {
            this.enabled = dd.enabled;
            this.itemIcon = dd.itemIcon;
            this.frameIcon = dd.frameIcon;
            this.classType = dd.classType;
            this.subClassType = dd.subClassType;
             this.numLabel= dd.num;
        }
    }
}
