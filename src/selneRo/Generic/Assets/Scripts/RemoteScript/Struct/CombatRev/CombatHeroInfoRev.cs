/*
 * Parses the hero loadouts of the players in a combat and applies them to the combat characters
 * held by CombatDataRemoteManager. Read builds one CharHeroData per hero from a fixed sequence of
 * fields: equipment placed into depot slots, skin and weapon with fallbacks, talents,
 * inscriptions, effect and corps name. Each field starts where the previous read stopped. Invoke
 * then matches each parsed hero to a combat character by hero_charID. For the local player, it
 * also saves the selected skin and weapon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameData;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.DataManager;
using selneRo.DataManager.WeaponData;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class CombatHeroInfoRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<CombatHeroInfoRev>
    {
        /// <summary>
        /// Filled by Read, applied by Invoke, then released.
        /// </summary>
        private List<CharHeroData> mHeroList;
        private int mHeroCount;

        public CombatHeroInfoRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            // A new list for each Read keeps heroes from an earlier message out of this one.
            mHeroList = new List<CharHeroData>();
            try
            {
                // The hero count is one byte, so a message holds at most 255 heroes.
                mHeroCount = mRev.ReadByte();
                for (int i = 0; i < mHeroCount; i++)
                {
                    int id = mRev.ReadInt();
                    int heroid = mRev.ReadInt();

                    // The character id that Invoke uses to find the owning CombatCharInfo.
                    int hero_charID = mRev.ReadInt();

                    CharHeroData l_report = new CharHeroData(heroid, id);
                    l_report.hero_charID = hero_charID;

                    // The equipment count is an int; zero or a negative value reads no equipment
                    // entries.
                    int equipCount = mRev.ReadInt();
                    for (int j = 0; j < equipCount; j++)
                    {
                        int equipID = mRev.ReadInt();
                        int modelID = mRev.ReadInt();

                        byte m_pos = mRev.ReadByte();
                        byte m_Stack = mRev.ReadByte();

                        // Takes the first depot slot whose SlotIndex equals the sent position. If
                        // none matches, the entry's fields have still been consumed but the item
                        // is not applied.
                        var dbEnumerator = l_report.mEquipDepot.FindSlotByFun((PlayerBagSlot slot) =>
                        { return slot.SlotIndex == m_pos; });
                        if (dbEnumerator.MoveNext())
                        {
                            // The item is wrapped as a backpack-item update tagged with this
                            // hero's instance id and the eTheHero bag type, so the slot takes it
                            // through OnServerNotifyUpdateSlot.
                            UpdateBackPackItemRev mRev1 = new UpdateBackPackItemRev();
                            mRev1.itemInstanceId = equipID;
                            mRev1.itemModelId = modelID;
                            mRev1.itemStack = m_Stack;
                            mRev1.itemIndex = m_pos;
                            mRev1.backPackId = l_report.hero_instance_id;
                            mRev1.backPackType = (int)UIInscriptionEquip.EquipBagType.eTheHero;
                            (dbEnumerator.Current as DepotItemSlot).OnServerNotifyUpdateSlot(mRev1);
                        }
                    }

                    {
                        l_report.heroSkin_id = mRev.ReadInt();
                        // A skin id of zero or less is replaced by the hero's default skin from
                        // HeroSkinsDataManager.
                        if (l_report.heroSkin_id <= 0)
                        {
                            l_report.heroSkin_id = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(l_report.hero_id);
                        }

                        l_report.useWeaponID = mRev.ReadInt();
                        // Likewise, a weapon id of zero or less falls back to
                        // WeaponHelper.GetHeroLevelWeaponID for the hero.
                        if (l_report.useWeaponID <= 0)
                        {
                            l_report.useWeaponID = WeaponHelper.GetHeroLevelWeaponID(l_report.hero_id);
                        }

                        // An extra int follows the weapon id and is discarded. During record
                        // playback it is read only when the recording's version compares at or
                        // above the threshold, so older recordings skip it and later fields stay
                        // aligned. Outside playback it is always read.
                        if (TSingleton<OBRecordSystem>.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
                        {
                            int OBVersion = TSingleton<OBRecordSystem>.GetInstance().CurrentRecordVersion();
                            if (OBRecordSystem.VersionCompare(OBVersion, 2000800) >= 0)
                            {
                                mRev.ReadInt();
                            }
                        }
                        else
                        {
                            mRev.ReadInt();
                        }
                    }

                    // Talent ids come after a short count; each one is appended to
                    // ActivedTalentList, and a count of zero or less adds none.
                    int talentCount = mRev.ReadShort();
                    for (int j = 0; j < talentCount; j++)
                    {
                        int TalentActiveID = mRev.ReadInt();
                        l_report.ActivedTalentList.Add(TalentActiveID);
                    }
                    // The current page is read only to move past it; it is not stored.
                    short currpage = mRev.ReadShort();
                    // Each inscription is an int item id followed by a short duration.
                    int inscriptionPageNum = mRev.ReadShort();
                    for (int inscriptionpageIndex = 0; inscriptionpageIndex < inscriptionPageNum; ++inscriptionpageIndex)
                    {
                        int inscription_item_id = mRev.ReadInt();
                        int inscription_duration = mRev.ReadShort();
                        CharInscription l_inscriptioninfo = new CharInscription();
                        l_inscriptioninfo.ItemID = inscription_item_id;
                        l_inscriptioninfo.Duration = inscription_duration;
                        l_report.Hero_InscriptionList.Add(l_inscriptioninfo);
                    }
                    l_report.heroEffect_id = mRev.ReadInt();
                    // The corps name is the last field of a hero record; the next hero starts
                    // right after it.
                    l_report.corpsName = mRev.ReadBString();
                    mHeroList.Add(l_report);
                }
            }
            catch (System.Exception)
            {
                // Any exception fails the whole message, and heroes parsed before it stay in
                // mHeroList.
                return false;
            }


            return true;
        }

        public void Invoke()
        {
            for (int i = 0; i < mHeroList.Count; i++)
            {
                // Heroes whose hero_charID has no combat character are skipped.
                CombatCharInfo l_info = Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager.GetInstance().GetCombatChar(mHeroList[i].hero_charID);

                if (null != l_info)
                {
                    l_info.setHeroInfo(mHeroList[i]);
                    l_info.SetCharInscriptionPage(mHeroList[i].Hero_InscriptionList);
                    l_info.SetHeroAbilityList(mHeroList[i].ActivedTalentList);
                    l_info.SetCharEffect(mHeroList[i].heroEffect_id);
                    l_info.SetCharCorpsName(mHeroList[i].corpsName);
                    
                    {
                        // Only for the local user's character are the chosen skin and weapon saved
                        // and the hero placed in selectedheroList[0].
                        if (l_info.charId == UserData.GetInstance().charId)
                        {
                            UserDataSaveMgr.GetInstance().SaveHeroSelectSkin(l_info.combatHero.hero_id, l_info.combatHero.heroSkin_id);
                            UserDataSaveMgr.GetInstance().SaveHeroSelectWeapon(l_info.combatHero.hero_id, l_info.combatHero.useWeaponID);
                            UserData.GetInstance().selectedheroList[0] = l_info.combatHero.hero_id;
                        }    
                    }
                }
            }

            // Drops the parsed list once it has been applied.
            mHeroList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
