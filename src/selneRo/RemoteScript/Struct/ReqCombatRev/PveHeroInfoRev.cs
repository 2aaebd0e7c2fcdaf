/*
 * Parses the hero, equipment and weapon loadout of every combatant before a PVE battle and hands
 * it to the combat data. Read builds one CharHeroData per hero and fills its equipment slots
 * through UpdateBackPackItemRev objects. For the local player, Read also consumes and saves the
 * chosen skin and weapon. Invoke attaches each hero to the CombatCharInfo with the same char id,
 * stores the trailing rank parameter and tells SelectHeroSystem that the battle starts. It then
 * drops the list, so each Invoke relies on a preceding Read.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using xGameData.Charactor;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;

namespace selneRo.RemoteScript.Struct.ReqCombatRev
{
    class PveHeroInfoRev:AutoIReceriver<PveHeroInfoRev>
    {
        List<CharHeroData> mHeroList;
        int mHeroCount;
        /// <summary>
        /// Stays 1.0 until a Read reaches the trailing float.
        /// </summary>
        float mRankParm = 1.0f;
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            // A fresh list per Read keeps heroes from an earlier message out of this one.
            mHeroList = new List<CharHeroData>();
            try
            {
                // The count is a single byte, so a message holds at most 255 heroes.
                mHeroCount = mRev.ReadByte();

                for (int i = 0; i < mHeroCount; i++)
                {
                    int _level = mRev.ReadInt();
                    int _heroid = mRev.ReadInt();
                    int _charid = mRev.ReadInt();
                    int _instanceid = mRev.ReadInt();
                    int _skinId = 0;
                    int useWeaponID = 0;
                    // Only the local player's hero takes the user's selection, and its skin comes
                    // from the first entry of selectedheroListskin.
                    if (_charid == TSingleton<UserData>.GetInstance().charId)//如果是玩家自己
                    {
                        _skinId = TSingleton<UserData>.GetInstance().selectedheroListskin[0];
                        useWeaponID = TSingleton<UserData>.GetInstance().WeaponData.CurCombatSelectWeaponID;
                        // Reset after reading, so the weapon choice serves one battle only; a
                        // later message for the local player falls back to the level weapon.
                        TSingleton<UserData>.GetInstance().WeaponData.CurCombatSelectWeaponID = 0;
                        // Saving happens here in Read, before Invoke runs.
                        TSingleton<UserDataSaveMgr>.GetInstance().SaveHeroSelectSkin(_heroid, _skinId);
                        TSingleton<UserDataSaveMgr>.GetInstance().SaveHeroSelectWeapon(_heroid, useWeaponID);//选中武器
                    }
                    else
                    {
                        _skinId = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(_heroid);
                    }
                    
                    // Covers other players, whose weapon never comes from the user data, and a
                    // local player with no selection. Example: a remote hero always gets the
                    // GetHeroLevelWeaponID result.
                    if (useWeaponID == 0)
                    {
                        useWeaponID = selneRo.DataManager.WeaponData.WeaponHelper.GetHeroLevelWeaponID(_heroid);
                    }
                    CharHeroData hero = new CharHeroData(_heroid, _level, _instanceid, _skinId);
                    hero.hero_charID = _charid;
                    hero.useWeaponID = useWeaponID;
                    //读取装备信息
                    int equipCount = mRev.ReadInt();
                    // Each equipment entry is two ints, three bytes, an attribute-count byte and
                    // that many int pairs. All of it is read even when no slot matches, so the
                    // stream stays aligned for the next entry.
                    for (int j = 0; j < equipCount; j++)
                    {
                        int _iInstanceID = mRev.ReadInt();
                        int _iModelID = mRev.ReadInt();
                        byte _m_pos = mRev.ReadByte();
                        byte _count = mRev.ReadByte();
                        byte _bind = mRev.ReadByte();
                        int extraAttribCount = mRev.ReadByte();  // 额外属性数
                        List<EquipExtraAttibute> extraAttrList = new List<EquipExtraAttibute>();
                        for (int k = 0; k < extraAttribCount; k++)
                        {
                            EquipExtraAttibute attrib = new EquipExtraAttibute();
                            attrib.attrType = (CharactorDataDefine.EACTORDATA)mRev.ReadInt();
                            attrib.attrValue = mRev.ReadInt();

                            extraAttrList.Add(attrib);
                        }
                        // Looks up the slot whose SlotIndex equals the position byte; if no slot
                        // matches, the parsed item is skipped.
                        System.Collections.IEnumerator it = hero.mEquipDepot.FindSlotByFun(
                           delegate(PlayerBagSlot slot)
                           {
                               return slot.SlotIndex == _m_pos;
                           }
                        );
                        if (it.MoveNext())
                        {
                            UpdateBackPackItemRev updateitem_rev = new UpdateBackPackItemRev();
                            updateitem_rev.itemInstanceId = _iInstanceID;
                            updateitem_rev.itemModelId = _iModelID;
                            updateitem_rev.itemStack = _count;
                            updateitem_rev.itemIndex = _m_pos;
                            updateitem_rev.backPackId = hero.hero_instance_id;
                            updateitem_rev.backPackType = 0;
                            updateitem_rev.extraAttrList = extraAttrList;
                            (it.Current as DepotItemSlot).OnServerNotifyUpdateSlot(updateitem_rev);
                        }
                    }
                    mHeroList.Add(hero);
                }
                // Read only after all heroes, so it is the last value this Read takes.
                mRankParm = mRev.ReadFloat();//随机系数
            }
            catch (Exception ex)
            {
                return true;
            }
            return true;
        }

        public void Invoke()
        {
            for (int i = 0; i < mHeroList.Count; i++)
            {
                // Heroes whose char id has no CombatCharInfo are skipped.
                CombatCharInfo _charInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatChar(mHeroList[i].hero_charID);
                if (_charInfo != null)
                {
                    _charInfo.setHeroInfo(mHeroList[i]);
                }
            }
            TSingleton<CombatDataRemoteManager>.GetInstance().rankParam = mRankParm;

            // Runs after every hero and the rank parameter have been stored.
            TSingleton<SelectHeroSystem>.GetInstance().OnServerNotifyStartBattle();
            // Released after use; a second Invoke without a new Read would fail on the null list.
            mHeroList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
