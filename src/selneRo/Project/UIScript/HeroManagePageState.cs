/*
 * Defines one state object per hero-manage page mode for HeroManagePageStateMgr to switch between.
 * Each state reports its enum type. Rune, talent, weapon, skill and skin each show their own panel
 * on enter and hide it on exit. The skin state also hides the right side of the main hero panel
 * while it is active. The default state shows nothing, so entering it only leaves the previous
 * state's panel hidden by that state's OnExit.
 */
using selneRo.GameLogic.GameHallLogic.HeroManagePage;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// All hooks are empty by default, so a state overrides only the ones it needs.
    /// </summary>
    public abstract class HeroManagePageBaseState
    {
        /// <summary>
        /// The manager uses this value as its cache key and as the reported current state, so each
        /// subclass must return one fixed value.
        /// </summary>
        public abstract HeroManagePageState StateType { get; }

        /// <summary>
        /// lastState is the type being left, or Default on the first change, since the manager
        /// calls this before recording the new state.
        /// </summary>
        public virtual void OnEnter(HeroManagePageState lastState)
        {
            
        }

        /// <summary>
        /// nextState is the type about to be entered; it is called before that state's OnEnter.
        /// </summary>
        public virtual void OnExit(HeroManagePageState nextState)
        {

        }

        public virtual void Update()
        {

        }
    }


    /// <summary>
    /// 默认状态
    /// </summary>
    public class HM_DefaultState : HeroManagePageBaseState
    {
        public override HeroManagePageState StateType { get { return HeroManagePageState.Default; } }
    }

    /// <summary>
    /// 符文页
    /// </summary>
    public class HM_RuneState : HeroManagePageBaseState
    {
        public override HeroManagePageState StateType { get { return HeroManagePageState.Rune; } }

        public override void OnEnter(HeroManagePageState lastState)
        {
            base.OnEnter(lastState);

            // Panels are fetched by prefab id from the UI manager; OnExit hides the same panel
            // shown here.
            PlayerUIManager.UIManager.Instance.GetPanel<HeroGemManagePanel>(UIDefine.HeroGemManagePrefab).Show();
        }

        public override void OnExit(HeroManagePageState nextState)
        {
            base.OnExit(nextState);

            PlayerUIManager.UIManager.Instance.GetPanel<HeroGemManagePanel>(UIDefine.HeroGemManagePrefab).Hide();
        }

        public override void Update()
        {
            base.Update();

        }
    }

    /// <summary>
    /// 天赋页
    /// </summary>
    public class HM_TalentState : HeroManagePageBaseState
    {
        public override HeroManagePageState StateType { get { return HeroManagePageState.Talent; } }

        public override void OnEnter(HeroManagePageState lastState)
        {
            base.OnEnter(lastState);
            // Same show/hide pairing as the rune state, using the talent panel.
            PlayerUIManager.UIManager.Instance.GetPanel<HeroTalentManagePanel>(UIDefine.HeroTalentManagePrefab).Show();

        }

        public override void OnExit(HeroManagePageState nextState)
        {
            base.OnExit(nextState);

            PlayerUIManager.UIManager.Instance.GetPanel<HeroTalentManagePanel>(UIDefine.HeroTalentManagePrefab).Hide();

        }

        public override void Update()
        {
            base.Update();
        }
    }

    /// <summary>
    /// 武器页展示
    /// </summary>
    public class HM_WeaponState : HeroManagePageBaseState
    {
        public override HeroManagePageState StateType { get { return HeroManagePageState.Weapon; } }

        public override void OnEnter(HeroManagePageState lastState)
        {
            // Unlike the rune and talent states this skips the base call, which makes no
            // difference because the base methods are empty.
            PlayerUIManager.UIManager.Instance.GetPanel<HeroWeaponManagePanel>(UIDefine.HeroWeaponManagePanelPrb).Show();
        }

        public override void OnExit(HeroManagePageState nextState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<HeroWeaponManagePanel>(UIDefine.HeroWeaponManagePanelPrb).Hide();
        }
    }

    /// <summary>
    /// 技能页显示
    /// </summary>
    public class HM_SkillState : HeroManagePageBaseState
    {
        public override HeroManagePageState StateType { get { return HeroManagePageState.Skill; } }

        public override void OnEnter(HeroManagePageState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<HeroSkillManagePanel>(UIDefine.HeroSkillManagePanelPrb).Show();
        }

        public override void OnExit(HeroManagePageState nextState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<HeroSkillManagePanel>(UIDefine.HeroSkillManagePanelPrb).Hide();
        }
    }

    /// <summary>
    /// 皮肤外形页
    /// </summary>
    public class HM_SkinState : HeroManagePageBaseState
    {
        public override HeroManagePageState StateType { get { return HeroManagePageState.Skin; } }

        public override void OnEnter(HeroManagePageState lastState)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<HeroSkinManagePanel>(UIDefine.HeroSkinManagePanelPrb).Show();
            // Hides the main panel's right side while skins are shown; OnExit restores it. These
            // two calls must stay paired, or the right side stays hidden after leaving this page.
            PlayerUIManager.UIManager.Instance.GetPanel<HeroManagePanel>(UIDefine.HeroManagePanelPrb).HideRightPanel();
        }

        public override void OnExit(HeroManagePageState nextState)
        {
            // Restores the right side first and then hides the skin panel, reversing the order
            // used in OnEnter.
            PlayerUIManager.UIManager.Instance.GetPanel<HeroManagePanel>(UIDefine.HeroManagePanelPrb).ShowRightPanel();
            PlayerUIManager.UIManager.Instance.GetPanel<HeroSkinManagePanel>(UIDefine.HeroSkinManagePanelPrb).Hide();
        }
    }

}
