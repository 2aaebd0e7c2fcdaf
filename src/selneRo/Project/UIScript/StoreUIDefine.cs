namespace selneRo.Project.UIScript
{
    public class StoreUIDefine
    {
        /// <summary>
        /// Store sub-pages in tab order: tab "0" opens page 1. INVALID is no page.
        /// </summary>
        public enum PageType
        {
            INVALID = 0,
            HeroPage,
            SpecialPage,
            InscriptionPage,
            DecorationPage,
            ChargePage,

            // the page of props (gems) opened from the gem screens
            STORE_PROP = InscriptionPage,
            // the activity (special offer) page opened from the hall menu
            Activity = SpecialPage,
        }
    }
}
