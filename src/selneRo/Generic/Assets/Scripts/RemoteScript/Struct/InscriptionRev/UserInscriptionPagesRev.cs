/*
 * Parses every gem page the player owns and passes the built InscriptionPage list to
 * InscriptionSystem. For each page the wire gives an ID, a name, a short count of equipped values
 * and a league flag byte. When the flag is set, each value is resolved through the league gem
 * manager to an owned gem's instance ID before it is placed in its slot. Otherwise the values go
 * into the slots unchanged.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    class UserInscriptionPagesRev : IReceriver
    {
        int PageCount;

        List<InscriptionPage> PageList = new List<InscriptionPage>();
        /// <summary>
        /// A scratch buffer shared by all pages. It is cleared for each page, so values never carry
        /// from one page to the next.
        /// </summary>
        List<int> mEquipGemList = new List<int>();

        public UserInscriptionPagesRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                PageList.Clear();
                PageCount = mRev.ReadShort();
                for (int i = 0; i < PageCount; i++)
                {
                    int PageID = mRev.ReadInt();
                    string PageName = mRev.ReadBString();
                    InscriptionPage page = new InscriptionPage(PageID);
                    page.Name = PageName;
                    int equipGemCount = mRev.ReadShort();
                    mEquipGemList.Clear();
                    for (int j = 0; j < equipGemCount; j++)
                    {
                        int insTemID = mRev.ReadInt();
                        mEquipGemList.Add(insTemID);
                    }
                    // The flag byte comes after the equipped values, so the values are buffered
                    // first and assigned once the flag is known. Any non-zero byte counts as set.
                    bool bIsLeagueOpen = mRev.ReadByte() != 0;
                    page.isLeague = bIsLeagueOpen;
                    if (bIsLeagueOpen)
                    {
                        for (int j = 0; j < mEquipGemList.Count; ++j)
                        {
                            // The lookup takes the page's own ID as well as the value. When it
                            // returns null, slot j is not set by this loop.
                            InscriptionItem leagueItem = TSingleton<InscriptionSystem>.GetInstance().leagueGemMgr.GetOwnGemItemWithoutPageID(mEquipGemList[j], page.PageID);
                            if (leagueItem != null)
                            {
                                page.ModifyEquipInscription(j, leagueItem.InstanceID);
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < mEquipGemList.Count; ++j)
                        {
                            // The slot index matches the value's position in the message: the
                            // first value goes to slot 0, the second to slot 1.
                            page.ModifyEquipInscription(j, mEquipGemList[j]);
                        }
                    }
                    PageList.Add(page);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);

                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<InscriptionSystem>.GetInstance().OnServerNotifyPlayerOwnInscriptionPage(PageList);
        }


        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
