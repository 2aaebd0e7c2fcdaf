/*
 * Sets up a hero description view. Awake runs the base setup, then copies the enabled flag and the
 * first-icon reference from a sibling XDataHM_HeroDescription binding component. Each time the
 * view is enabled on the hero-manage page, it resets the show state, reads the current hero and
 * that hero's default skin, and shows the hero's icons. It then sends a click to the first icon to
 * select it.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class HM_HeroDescription : HeroDescription
    {
        public GameObject objFirstIcon;

        protected override void Awake()
        {
            base.Awake();

            XDataHM_HeroDescription dataBind = GetComponent<XDataHM_HeroDescription>();
            // Without the binding component, the fields assigned in the inspector stay as they
            // are.
            if (dataBind != null) {
                this.enabled = dataBind.enabled;
                objFirstIcon = dataBind.objFirstIcon;
            }
        }
        
        void OnEnable()
        {
            if (usePage == UsePageDes.HeroManage)
            {
                SetShowState(ShowState.Default);
                mCurShowHeroID = xGameUtility.TSingleton<GameLogic.GameHallLogic.HeroManagePage.HeroManagePageMgr>.GetInstance().CurShowHeroID;
                // The skin lookup uses mCurShowHeroID, so the hero id must be read on the line
                // before it.
                mCurSkinID = xGameUtility.TSingleton<DataManager.HeroSkins.HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(mCurShowHeroID);
                ShowHeroIcons(mCurShowHeroID);
            }
            SetDefaultDisplay();
        }
        
        void SetDefaultDisplay()
        {
            //Set to default heroIcon
            objFirstIcon.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}
