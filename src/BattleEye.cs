/*
 * Runs an on-screen eye button that shows how many items of one class and subclass are in the
 * active hero's photo bag. When the battle starts, it subscribes to every slot of that bag.
 * _ItemChange then tracks which slot holds the item and sets haveItem and the count label.
 * Pressing the button while the item is held switches the joystick type to Eye and opens joystick
 * "2" over the button. EasyTouch callbacks hide the button while that joystick's finger is down
 * and restore it at its starting position on release.
 */
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using UnityEngine;
using selneRo.Project.UIScript;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

public class BattleEye : MonoBehaviour 
{
	/// <summary>
	/// Static, so every BattleEye instance shares and overwrites the same tracked slot index.
	/// </summary>
	public static int EyeIndex{get{return lastIndex;}}

	int joyAlign;

	private UILabel numLabel;

    /// <summary>
    /// Starts at -1, meaning no slot is tracked yet.
    /// </summary>
    static int lastIndex = -1;
	PlayerBag mPack;
	DynamicCharactor mActor;
	int classType;
	int subClassType;

	void Awake()
	{
		XDataBattleEye xData = GetComponent<XDataBattleEye>();
		if(xData != null)
		{
			enabled = xData.enabled;
			joyAlign = xData.joyAlign;
			numLabel = xData.numLabel;
            classType = xData.classType;
            subClassType = xData.subClassType;
		}

		_Init();
	}

	void OnDestroy()
	{
		if(mPack != null)
		{
            for (int i = 0; i < mPack.MaxCount; i++)
            {
                if (mPack.getSlot(i) != null)
                {
                    mPack.getSlot(i).RemoveSlotChangeListener(_ItemChange);
                }
            }
		}

		_RemoveListener();
	}

	void _OnBattleStartStateChanged(bool cur, bool last)
	{
		if (cur)
		{
            // Subscribes only on the first start, since the handler removes itself.
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(_OnBattleStartStateChanged);

            // With no active hero, no bag is bound and the button never gets an item.
            if (BvEventProcess.Instance.CurActiveHero == null)
                return;
            mPack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(BvEventProcess.Instance.CurActiveHero.OwnerID, BattleBagType.BP_Photo);

            if (mPack != null)
            {
                for (int i = 0; i < mPack.MaxCount; i++)
                {
                    if (mPack.getSlot(i) != null)
                    {
                        mPack.getSlot(i).AddSlotChangeListener(_ItemChange);
                    }
                }
            }
		}
	}

	void _ItemChange(int slotIndex)
	{
		PlayerBagSlot slot = mPack.getSlot(slotIndex);
        // Tracked slot: the label and haveItem follow whatever that slot now holds, and they are
        // cleared if it no longer holds a matching item. Example: the item sits in slot 3, and
        // emptying slot 3 turns haveItem off.
        if (lastIndex == slotIndex)
        {
            if (slot.PropItem != null && slot.ItemCount>0)
            {
                if ((int)slot.PropItem.ClassType == classType && slot.PropItem.SubClass == subClassType)
                {
                    numLabel.enabled = true;
                    numLabel.text = string.Empty + slot.ItemCount;
                    haveItem = true;
                    lastIndex = slotIndex;
                }
                else
                {
                    numLabel.enabled = false;
                    haveItem = false;
                }
            }else{
				haveItem =  false;
				numLabel.enabled = false;
            }
        }
        else
        {
            // Untracked slot: a matching item makes it the tracked slot; if it becomes empty,
            // nothing changes. With slot 3 empty, a matching item arriving in slot 5 sets
            // lastIndex to 5.
            if (slot.PropItem != null && slot.ItemCount > 0)
            {
                if ((int)slot.PropItem.ClassType == classType && slot.PropItem.SubClass == subClassType)
                {
                    numLabel.enabled = true;
                    numLabel.text = string.Empty + slot.ItemCount;
					haveItem = true;
                    lastIndex = slotIndex;
                }
            }
        }
	}

	private void _Init()
	{
		_InitCompoent();
		_InitListener();
	}

	Vector3 vecEyeInitPositon;
	private void _InitCompoent()
	{
		Transform ownedTransform = transform;
		// Saved so On_TouchUp can put the button back after it is hidden.
		vecEyeInitPositon = ownedTransform.localPosition;
	}
	private void _InitListener()
	{
		EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler (On_TouchDown);
		EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(On_TouchUp);
        TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(_OnBattleStartStateChanged);
	}

	private void _RemoveListener()
	{
		// Removing a new delegate built from the same target and method detaches the handler added
		// earlier.
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler (On_TouchDown);
		EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler (On_TouchUp);
	}

	/// <summary>
	/// NGUI press callback on this collider; the release edge is ignored.
	/// </summary>
	void OnPress(bool bPress)
	{
		if(bPress)
		{
            if (haveItem == false)
            {
                return;
            }

            JoystickListener.CurrentJoyStickType = JoystickListener.JoyStickType.Eye;
			// joy effect
			_ShowJoyDial();
		}
	}

    void _ShowJoyDial()
    {
        SkillButtonPressEffect.Instance.ShowMaxDis(8);
        SkillButtonPressEffect.Instance.ShowEffect();
        SkillButtonPressEffect.Instance.SetColor(true);

        EasyJoystickNGUI.Instance("2").enabled = true;
		EasyJoystickNGUI.Instance("2").isActivated = true;
		// The collider size times lossyScale gives the button's world size, which is passed to the
		// joystick as its area.
		Vector3 scale = Vector3.Scale((transform.collider as BoxCollider).size, transform.lossyScale);
        UIAtlas battleDynamicAtlas = TSingleton<DynamicAtlas>.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);
		EasyJoystickNGUI.Instance("2").SetCenterPosition(transform.position,scale,0,"Eye",battleDynamicAtlas);

        // The touch sprite is looked up once and then reused.
        if (uiTouchSprite == null)
        {
            uiTouchSprite = EasyJoystickNGUI.Instance("2").touchTransform.GetComponent<UISprite>();
        }
        if (uiTouchSprite != null)
        {
            uiTouchSprite.spriteName = "Eye";
        }
    }

	void On_TouchDown(Gesture gesture)
	{
        // Hides the button only for the finger driving joystick "2" while in Eye mode.
        if (EasyJoystickNGUI.Instance("2").joystickIndex == gesture.fingerIndex 
			&& JoystickListener.CurrentJoyStickType == JoystickListener.JoyStickType.Eye)
		{
			gameObject.SetActive(false);
		}
	}
	void On_TouchUp(Gesture gesture)
	{
        // Any release not owned by joystick "0" or "1" while in Eye mode brings the button back.
        if (EasyJoystickNGUI.Instance("0").joystickIndex != gesture.fingerIndex 
			&& EasyJoystickNGUI.Instance("1").joystickIndex != gesture.fingerIndex
			&& JoystickListener.CurrentJoyStickType == JoystickListener.JoyStickType.Eye)
		{
			transform.localPosition = vecEyeInitPositon;
			gameObject.SetActive(true);
		}
	}

	bool haveItem = false;

	UISprite uiTouchSprite;
}
