/*
 * Shows the main hero's first consumable slot as a battle button with an icon, a description, show
 * and hide animations and a looping sprite animation. Update binds lazily: once the hero's
 * consumable bag exists, it listens to slot 0's count changes and to the hero's CHP_MAX property.
 * That looping animation restarts when health falls below ShakeRate of natural max HP, or when a
 * camera-shake event names the main hero. OnDestroy removes every listener added in Start and
 * Update. Awake copies settings from an XDataBattleItem component, and clicking asks the combat
 * strategy to use the item.
 */
using UnityEngine;
using System.Collections;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameEngine.Charactor;

public class BattleItem : MonoBehaviour {
    public UISprite itemIcon;
    public UILabel lbItemDescrip;
    /// <summary>
    /// Set only by _ItemChange, and OnClick returns early while it is false.
    /// </summary>
    private bool haveItem = false;
    private PlayerBagSlot mBagSlot;
    private DynamicCharactor mActor;
	//手持道具显示动画
	Animation _anim;
	public string ShowAnimationStr;
	public string HideAnimationStr;
    public UISpriteAnimation spriteAnimaion;
    /// <summary>
    /// Cooldown in seconds for the low-health flash. Update lowers it every frame and only
    /// updateBlood resets it, so it starts at 0 and goes negative at once, which leaves the first
    /// flash free.
    /// </summary>
    private float _shakeTime;
    /// <summary>
    /// Share of natural max HP below which a drop counts as low health, so 0.15 means under 15
    /// percent.
    /// </summary>
    public float ShakeRate = 0.15f;
    public float ShakeTime = 5f;
	// Use this for initialization
	void Start ()
	{
		_anim = animation;
        UIHelper.CheckComponent(itemIcon);
        UIHelper.CheckComponent(lbItemDescrip);
        UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_ShowPanel, _OnShowBattleShopPanel);
        UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_HidePanel, _OnHideBattleShopPanel);
        LevelEventManager.GetInstance().AddEventListener("level_event_camera_shake", _OnShakeCamera);
	}
    void OnDestroy()
    {
        UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_ShowPanel, _OnShowBattleShopPanel);
        UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_HidePanel, _OnHideBattleShopPanel);
        LevelEventManager.GetInstance().RemoveEventListener("level_event_camera_shake", _OnShakeCamera);
        // The slot and actor listeners exist only after Update has bound to the bag, so they are
        // removed only when mBagSlot was set.
        if (mBagSlot != null)
        {
            mBagSlot.RevemoItemCountChangeListener(_ItemChange);
            if(mActor!=null&&mActor.DynamicData!=null)
                mActor.DynamicData.RemoveDataChangeListener((int)PropertyDefine.ENTITY_PROPERTY_CHP_MAX, updateBlood);
        }
    }
	// Update is called once per frame
	void Update ()
	{
        // Binding is retried every frame until the bag exists, because mBagSlot stays null until
        // then.
        if (mBagSlot == null)
        {
            int masterID = LevelInfoManager.GetInstance().GetMainHeroMasterID();
            mActor = DynamicCharactorMgr.GetInstance().FindCharactor(masterID);
            PlayerBag bag = BattlePlayerBagManager.GetInstance().GetPlayerBag(masterID, BattleBagType.CONSUMABLE);
            if (bag != null)
            {
                mBagSlot = bag.getSlot(0);
                mBagSlot.AddItemCountChangeListener(_ItemChange);
                mActor.DynamicData.AddDataChangeListener((int)PropertyDefine.ENTITY_PROPERTY_CHP_MAX, updateBlood);
            }
        }
        else
        {
            if (mBagSlot.PropItem != null && mBagSlot.ItemCount > 0)
            {
            }
        }
        // Runs on every frame whether or not the slot is bound, so the cooldown keeps falling
        // toward negative values.
        _shakeTime -= Time.deltaTime;
	}

    /// <summary>
    /// Listener on CHP_MAX, so cur and last are the new and old values of that property. It flashes
    /// only when the value fell, the ratio to NATURAL_MAXHP is under ShakeRate, the slot holds an
    /// item and the cooldown has run out.
    /// </summary>
    private void updateBlood(int cur, int last)
    {
        int chp;
        if (!mActor.DynamicData.GetValue((int)PropertyDefine.ENTITY_PROPERTY_CHP_MAX, out chp))
            return;
        int np;
        if (!mActor.DynamicData.GetValue((int)PropertyDefine.ENTITY_PROPERTY_NATURAL_MAXHP, out np))
            return;
        // Keeps the division defined when natural max HP is zero or negative.
        if (np <= 0)
            np = 1;
        // For example, chp 120 and np 1000 give 0.12, which is under the default 0.15, so a drop
        // restarts the flash and sets the cooldown back to ShakeTime.
        float rate = 1.0f*chp / np;
        if (cur < last && rate < ShakeRate)
        {
            if (mBagSlot.PropItem != null && mBagSlot.ItemCount > 0 && _shakeTime < 0)
            {
                _shakeTime = ShakeTime;
                spriteAnimaion.ResetToBeginning();
            }
        }
    }
    
    private void _OnShakeCamera(System.Object sender, System.EventArgs e)
    {
        // The level event passes the affected character as sender, and any other sender type is
        // ignored.
        DynamicCharactor dc = sender as DynamicCharactor;
        if(dc==null)
        {
            return;
        }
        if (dc.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID() && mBagSlot.PropItem != null && mBagSlot.ItemCount > 0)
        {
            spriteAnimaion.ResetToBeginning();
        }
    }

    /// <summary>
    /// Listener for count changes on slot 0. The parameters are ignored and the slot is read again,
    /// so a call always shows the slot's current state.
    /// </summary>
    private void _ItemChange(int SlotIndex, int cur, int last)
    {
        if (mBagSlot.PropItem != null && mBagSlot.ItemCount > 0)
        {
            itemIcon.enabled = true;
            // The static icon uses the sprite ending in _1, and the sprite animation cycles the
            // sprites whose names start with the icon name plus an underscore.
            itemIcon.spriteName = mBagSlot.PropItem.Icon+"_1";
            if (lbItemDescrip) {
                lbItemDescrip.text = mBagSlot.PropItem.Description;
            }
            spriteAnimaion.namePrefix = mBagSlot.PropItem.Icon + "_";
            haveItem = true;

			//开始播放动画, 完后改变icon
			if(_anim != null)
			{
				_anim.Play(ShowAnimationStr);
				// The sprite loop restarts only after the show clip has finished, since the
				// coroutine waits for that clip's length.
				StartCoroutine(PlaySpriteAnim(_anim[ShowAnimationStr].length));
			}
        }
		else
		{
            itemIcon.enabled = false;
			haveItem = false;
			if(_anim != null)
			{
				_anim.Play(HideAnimationStr);
			}
		}
    }
	//启动图片循环
	private IEnumerator PlaySpriteAnim(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		spriteAnimaion.ResetToBeginning();
	}

    void OnAddItem(System.Object raiser, System.EventArgs e)
    {
    }

    void OnUpdateItem(System.Object sender, System.EventArgs param)
    {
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
        // The hero is looked up again as the active hero of the player's team, which is not the
        // master ID that Update binds to.
        int mainHeroId = LevelInfoManager.GetInstance().GetTeamActiveHeroID(LevelInfoManager.GetInstance().PlayerTeamID);
        DynamicCharactor ac = DynamicCharactorMgr.GetInstance().FindCharactor(mainHeroId);

        PlayerBag bag = BattlePlayerBagManager.GetInstance().GetPlayerBag(mainHeroId, BattleBagType.CONSUMABLE);
        if (bag == null)
        {
            return;
        }
        if (ac != null && ac.Alive.Value)
        {
            // Passes 1 and 0 in the places where BattleItemPro passes the bag type and the slot
            // index.
            CombatStrategy.GetInstance().EventProcesser.RequestUseItem(ac, 1, 0, (short)0, (short)0);
        }

    }
    
    /// <summary>
    /// Awake runs before Start, so values from XDataBattleItem replace those set in the inspector,
    /// including whether this component is enabled.
    /// </summary>
    void Awake()
    {
        XDataBattleItem dd = this.GetComponent<XDataBattleItem>();
        if (dd != null)
        {
            this.enabled = dd.enabled;
            this.itemIcon = dd.itemIcon;
            this.lbItemDescrip = dd.lbItemDescrip;
            this.ShowAnimationStr = dd.ShowAnimationStr;
            this.HideAnimationStr = dd.HideAnimationStr;
            this.spriteAnimaion = dd.spriteAnimaion;
            this.ShakeRate = dd.ShakeRate;
            this.ShakeTime = dd.ShakeTime;
        }
    }
}
