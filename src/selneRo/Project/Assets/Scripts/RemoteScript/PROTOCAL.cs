namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Main (1) sub-commands of the gem requests (GemUpgradeMgr, GemPageMgr). Gem pages are the
    /// inscription pages, so creating and renaming one uses those requests.
    /// </summary>
    enum PROTOCAL
    {
        GemCreatePage_Req = (int)EPlayerSubProtcol.USER_NEW_INSCRIPTION_PAGE,
        GemModifyPageName_Req = (int)EPlayerSubProtcol.USER_MODIFY_INSCRIPTION_PAGE_NAME,
        GemUpgrade_Req = (int)EPlayerSubProtcol.GEM_UPGRADE,
        GemPageList_Req = (int)EPlayerSubProtcol.GEM_PAGE_LIST,
        GemOpenSlot_Req = (int)EPlayerSubProtcol.GEM_PAGE_SLOT_OPEN,
    }
}
