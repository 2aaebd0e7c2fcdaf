/*
 * Hosts the hero skill management panel, which only takes its enabled flag from an
 * XDataHeroSkillManagePanel component during Awake; Show, Hide and OnDestroy defer to the base
 * panel.
 */
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.UIScript;
using xGameUtility;


namespace selneRo.Project.UIScript
{
    public class HeroSkillManagePanel : NGUIBasePanel
    {

        public HeroSkillManagePanel()
        {
        }

        public override void Show()
        {
            base.Show();
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        protected override void Awake()
        {
            XDataHeroSkillManagePanel dataRef = base.GetComponent<XDataHeroSkillManagePanel>();
            if (dataRef != null)
            {
                // Only the enabled state is taken from the data component; no widget references
                // are copied.
                base.enabled = dataRef.enabled;
            }

            base.Awake();
        }


        protected override void Initialize()
        {
        }

        void InitComponent()
        {
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

    }
}
