/*
 * Drives a settings panel with music and sound volume sliders, a vibration switch, a move-attack
 * switch and the effect quality picker. The first OnEnable looks up the XDataSettingPanel beside
 * it and finds or adds a SettingEffectController on its effect setting object. It also caches the
 * child widgets and hooks the slider callbacks. Every OnEnable then reads all values from
 * SystemSettingManager and pushes them to the audio controller and the widgets. User changes
 * update the properties and take effect at once, and OnDisable writes every value back, taking the
 * effect quality from the controller and also handing it to FXController.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class SettingPanel : NGUIBasePanel
    {

        /// <summary>
        /// These properties mirror the stored settings: they are loaded in _ReadSetting on each
        /// enable, changed by the widgets and saved in _SaveSetting on disable.
        /// </summary>
        public float musicVolumeValue { get; private set; }
        public float soundVolumeValue { get; private set; }
        public bool vibrancyIsOpen { get; private set; }
        public xGameData.FX.FXData.FXBadd effectQuality { get; private set; }
        public bool hitAndRunIsOpen { get; private set; }

        //设置
        private bool mInitMusicShow = false;
        /// <summary>
        /// Like the music flag above, this is set by _SetSoundUIInfo just before it assigns the
        /// slider value, so the resulting onChange callback is ignored rather than treated as a
        /// user change.
        /// </summary>
        private bool mInitSoundShow = false;
        /// <summary>
        /// Guards the one-time lookup, widget caching and listener setup in OnEnable.
        /// </summary>
        private bool mInit = false;


        //音量
        private UISlider mMusicSlider = null;
        private UILabel mMusicVolume = null;

        private UISlider mSoundSlider = null;
        private UILabel mSoundVolume = null;


        //振动开关
        private UITweener mVibrancyButtonTween = null;
        private UITweener mMoveAttackTween = null;
        /// <summary>
        /// Authored knob positions captured at setup. The open state uses this position and the
        /// closed state uses its negation.
        /// </summary>
        private Vector3 mVibrancySwitichPos;
        private Vector3 mMoveAttackSwitichPos;
        private Transform mVibrancySwitchButton = null;
        private GameObject mVibrancySwitchButton_Bg = null;
        private Transform mMoveAttackSwitchButton = null;
        private GameObject mMoveAttackSwitchButton_Bg = null;

        private SettingEffectController mEffectController = null;

        protected override void Awake()
        {
            base.Awake();
        }

        void OnEnable()
        {
            // Setup runs once; later enables only reread settings and refresh the widgets.
            if (!mInit)
            {
                XDataSettingPanel logic = gameObject.GetComponent<XDataSettingPanel>();
                if (logic != null)
                {
                    this.enabled = logic.enabled;
                    // The effect controller is added to the effect setting object if it has none.
                    // If no XDataSettingPanel is present, mEffectController stays null and effect
                    // quality is neither shown nor saved.
                    mEffectController = logic.effectSetting.gameObject.GetComponent<SettingEffectController>();
                    if (mEffectController == null)
                    {
                        mEffectController = logic.effectSetting.gameObject.AddComponent<SettingEffectController>();
                    }
                }

                _Init();
            }

            // Reading must come first, because _InitWhenShow pushes the just-read values to audio
            // and widgets, so the panel always starts from what SystemSettingManager holds.
            _ReadSetting();

            _InitWhenShow();
        }

        void OnDisable()
        {
            // Saving on disable persists every change made while the panel was shown.
            _SaveSetting();
        }

        //----------------   初始化   -------------------//
        void _Init()
        {
            _InitComponent();
            _InitListener();
            mInit = true;
        }

        void _InitComponent()
        {
            Transform root = transform;

            // Music and Sound paths are used without null checks, so they must exist under the
            // panel; the vibration and move-attack switches are optional.
            mMusicVolume = root.Find("Music/Volume").GetComponent<UILabel>();
            mMusicSlider = root.Find("Music/VolumeSlider").GetComponent<UISlider>();

            mSoundVolume = root.Find("Sound/Volume").GetComponent<UILabel>();
            mSoundSlider = root.Find("Sound/VolumeSlider").GetComponent<UISlider>();

            Transform vibrancyTransform = root.Find("Vibrancy/SwitchButton");
            if (vibrancyTransform != null)
            {
                UIEventListener.Get(vibrancyTransform.gameObject).onClick = _OnClickVibrancySwitch;
                // The knob is a child named SwitchButton inside the clickable SwitchButton object.
                // Its start position becomes the open position used by _SetVibrancySwitchUI.
                mVibrancySwitchButton = vibrancyTransform.Find("SwitchButton");
                mVibrancySwitichPos = mVibrancySwitchButton.localPosition;
                mVibrancyButtonTween = mVibrancySwitchButton.GetComponent<UITweener>();
                mVibrancySwitchButton_Bg = vibrancyTransform.Find("Green").gameObject;
            }

            Transform moveAttackTransform = root.Find("MoveAttack/SwitchButton");
            if (moveAttackTransform != null)
            {
                UIEventListener.Get(moveAttackTransform.gameObject).onClick = _OnClickMoveAttackSwtich;
                mMoveAttackSwitchButton = moveAttackTransform.Find("SwitchButton");
                mMoveAttackSwitichPos = mMoveAttackSwitchButton.localPosition;
                mMoveAttackTween = mMoveAttackSwitchButton.GetComponent<UITweener>();
                mMoveAttackSwitchButton_Bg = moveAttackTransform.Find("Green").gameObject;
            }
        }

        void _InitListener()
        {
            if (mMusicSlider != null)
            {
                EventDelegate.Add(mMusicSlider.onChange, _OnChangeMusicVolume);
            }

            if (mSoundSlider != null)
            {
                EventDelegate.Add(mSoundSlider.onChange, _OnChangeSoundVolume);
            }
        }

        /// <summary>
        /// Applies the loaded volumes to the audio controller, then syncs the sliders and labels,
        /// snaps both switch knobs without tweening and updates the effect picker.
        /// </summary>
        void _InitWhenShow()
        {
            _SetMusicVolume(musicVolumeValue);
            _SetMusicUIInfo();

            _SetSoundVolume(soundVolumeValue);
            _SetSoundUIInfo();

            _SetVibrancySwitchUI(vibrancyIsOpen);

            _SetMoveAttackSwitchUI(hitAndRunIsOpen);

            _SetEffectQuality(effectQuality);
        }

        void _OnChangeMusicVolume()
        {
            // Skips the callback raised when _SetMusicUIInfo assigns the slider, and any change
            // that leaves the value as stored; either case clears the flag.
            if (mInitMusicShow || mMusicSlider.value == musicVolumeValue)
            {
                mInitMusicShow = false;
                return;
            }
            if (mMusicSlider != null)
            {
                musicVolumeValue = mMusicSlider.value;
            }

            if (mMusicVolume != null)
            {
                // Shown as a truncated percentage: a value of 0.755 gives (int)75.5 = 75, shown as
                // "75%".
                mMusicVolume.text = string.Format("{0}%", (int)(musicVolumeValue * 100.0f));
            }

            //对应设置等
            _SetMusicVolume(musicVolumeValue);
        }

        void _SetMusicUIInfo()
        {
            // Set before assigning the slider so _OnChangeMusicVolume ignores the callback this
            // assignment raises.
            mInitMusicShow = true;

            if (mMusicSlider != null)
            {
                mMusicSlider.value = musicVolumeValue;
            }

            if (mMusicVolume != null)
            {
                mMusicVolume.text = string.Format("{0}%", (int)(musicVolumeValue * 100.0f));
            }
        }

        void _SetMusicVolume(float value)
        {
            // Music goes to the audio controller's SoundVolume, while the sound slider drives
            // ActorVolume and AudioVolume in _SetSoundVolume.
            xGameUtility.TSingleton<xGameEngine.Audio.AudioController>.GetInstance().SoundVolume = value;
        }
        void _OnChangeSoundVolume()
        {
            if (mInitSoundShow || mSoundSlider.value == soundVolumeValue)
            {
                mInitSoundShow = false;
                return;
            }
            if (mSoundSlider != null)
            {
                soundVolumeValue = mSoundSlider.value;
            }

            if (mSoundVolume != null)
            {
                mSoundVolume.text = string.Format("{0}%", (int)(soundVolumeValue * 100.0f));
            }

            //对应设置等
            _SetSoundVolume(soundVolumeValue);

        }

        void _SetSoundUIInfo()
        {
            mInitSoundShow = true;

            if (mSoundSlider != null)
            {
                mSoundSlider.value = soundVolumeValue;
            }

            if (mSoundVolume != null)
            {
                mSoundVolume.text = string.Format("{0}%", (int)(soundVolumeValue * 100.0f));
            }
        }

        void _SetSoundVolume(float value)
        {
            xGameUtility.TSingleton<xGameEngine.Audio.AudioController>.GetInstance().ActorVolume = value;
            xGameUtility.TSingleton<xGameEngine.Audio.AudioController>.GetInstance().AudioVolume = value;
        }

        void _OnClickVibrancySwitch(GameObject go)
        {
            vibrancyIsOpen = !vibrancyIsOpen;

            UIHelper.isVibrate = vibrancyIsOpen;

            if (vibrancyIsOpen)
            {
                // Turning the switch on gives one vibration at once; turning it off does not.
                UIHelper.SetHandheldVibrate();
                Debug.Log("vibrancy");
            }

            _SetVibrancySwitchButtonInfo(vibrancyIsOpen);
        }

        void _SetVibrancySwitchButtonInfo(bool bOpen)
        {
            if (mVibrancyButtonTween != null)
            {
                // On the click path the tweener plays forward when opening and backward when
                // closing, and the green background is active only in the open state.
                mVibrancyButtonTween.Play(bOpen);
            }

            if (mVibrancySwitchButton_Bg != null)
            {
                NGUITools.SetActive(mVibrancySwitchButton_Bg, bOpen);
            }
        }

        void _SetVibrancySwitchUI(bool bOpen)
        {
            if (mVibrancySwitchButton != null)
            {
                // On the show path the knob snaps without a tween: with an authored position of
                // (40, 0, 0) it sits at (40, 0, 0) when open and (-40, 0, 0) when closed.
                mVibrancySwitchButton.localPosition = mVibrancySwitichPos * (!bOpen ? -1 : 1);
            }

            if (mVibrancySwitchButton_Bg != null)
            {
                NGUITools.SetActive(mVibrancySwitchButton_Bg, bOpen);
            }
        }

        void _OnClickMoveAttackSwtich(GameObject go)
        {
            hitAndRunIsOpen = !hitAndRunIsOpen;
            // The level setting stores the inverse of the switch, so an open switch sets
            // DefaultSetting_IsMoveAttack to false.
            selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DefaultSettingDefine.DefaultSetting_IsMoveAttack = !hitAndRunIsOpen;

            _SetMoveAttackSwitchButtonInfo(hitAndRunIsOpen);
        }

        void _SetMoveAttackSwitchButtonInfo(bool bOpen)
        {
            if (mMoveAttackTween != null)
            {
                mMoveAttackTween.Play(bOpen);
            }

            if (mMoveAttackSwitchButton_Bg != null)
            {
                NGUITools.SetActive(mMoveAttackSwitchButton_Bg, bOpen);
            }
        }

        void _SetMoveAttackSwitchUI(bool bOpen)
        {
            if (mMoveAttackSwitchButton != null)
            {
                mMoveAttackSwitchButton.localPosition = mMoveAttackSwitichPos * (!bOpen ? -1 : 1);
            }

            if (mMoveAttackSwitchButton_Bg != null)
            {
                NGUITools.SetActive(mMoveAttackSwitchButton_Bg, bOpen);
            }
        }

        void _SetEffectQuality(xGameData.FX.FXData.FXBadd quality)
        {
            if (mEffectController != null)
            {
                // Does nothing without an effect controller. UpdateInfoShow restyles marks only
                // when the quality differs from the controller's current one.
                mEffectController.UpdateInfoShow(quality);
            }
        }

        void _ReadSetting()
        {
            musicVolumeValue = xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().GetSettingValue("MusicVolume");
            soundVolumeValue = xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().GetSettingValue("SoundVolume");
            // Settings are stored as floats, and the quality float is cast straight to the enum,
            // which drops any fraction.
            effectQuality = (xGameData.FX.FXData.FXBadd)xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().GetSettingValue("EffectQuality");


            float vibrancyFloat = xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().GetSettingValue("VibrancySwitch");
            // Any stored value above zero counts as on; zero or a negative value counts as off.
            vibrancyIsOpen = vibrancyFloat > 0 ? true : false;

            float hitAndRunFloat = xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().GetSettingValue("HitAndRunSwitch");
            hitAndRunIsOpen = hitAndRunFloat > 0 ? true : false;
        }

        void _SaveSetting()
        {
            xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().SaveSetting("MusicVolume", musicVolumeValue);
            xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().SaveSetting("SoundVolume", soundVolumeValue);
            // Quality is taken from the controller, because option clicks change the controller's
            // value and not this panel's property. Without a controller the quality is neither
            // applied nor saved.
            if (mEffectController != null)
            {
                effectQuality = mEffectController.CurrentEffectQuality;
                // The chosen quality reaches FXController here, when the panel hides, not when an
                // option is clicked.
                xGameUtility.TSingleton<xGameEngine.FX.FXController>.GetInstance().FXBaddish = effectQuality;
                xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().SaveSetting("EffectQuality",(float)effectQuality);
            }

            
            // Switches are saved as 1 or 0, which matches the > 0 test in _ReadSetting.
            float vibrancyFloat = vibrancyIsOpen ? 1 : 0;
            xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().SaveSetting("VibrancySwitch", vibrancyFloat);

            float hitAndRunFloat = hitAndRunIsOpen ? 1 : 0;
            xGameUtility.TSingleton<selneRo.GameLogic.Others.SystemSettingManager>.GetInstance().SaveSetting("HitAndRunSwitch", hitAndRunFloat);
        }
    }
}
