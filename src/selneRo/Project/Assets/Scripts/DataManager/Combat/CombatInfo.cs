/*
 * Holds the data for one character in a combat: identity, hero, inscription page, ability list,
 * effect, corps, rank and display values such as icon and frames. Callers fill it through the Set
 * methods and the property setters. The list setters ignore null, so an earlier list stays in
 * place. HeadFrame is the only property that reads outside state. A private helper fills a rank
 * attribute list from a Lua package, and that list is exposed read-only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using xGameUtility.UniluaManager;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat
{
    public class CombatCharInfo
    {
        public int charId { get; private set; }
        public string charName { get; private set; }
        public CharHeroData combatHero { get; private set; }
        public List<CharInscription> CombatInsList { get; private set; }
        public List<int> AbilityList { get; private set; }
        public int EffectID { get; private set; }
        public string corpsName { get; private set; }

        public void setHeroInfo(CharHeroData info)
        {
            combatHero = info;
        }
        public void setCharInfo(int id, String _charName)
        {
            charId = id;
            charName = _charName;
        }
        public void SetCharEffect(int effectID)
        {
            EffectID = effectID;
        }
        public void SetCharCorpsName(string name)
        {
            corpsName = name;

        }
        private int _iRank;
        public int CharRank
        {
            get
            {
                return _iRank;
            }
            set
            {
                _iRank = value;
            }
        }
        public int ServerID { get; set; }
        public int CharIcon { get; set; }

        private int mHeadFrame;
        public int HeadFrame
        {
            get
            {
                // For the local player's own entry, the current head frame from UserData wins and
                // mHeadFrame is ignored; the setter still stores a value, which only matters for
                // other characters.
                if (charId == UserData.GetInstance().charId)
                {
                    return UserData.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
                }
                else
                {
                    return mHeadFrame;
                }
            }
            set
            {
                mHeadFrame = value;
            }
        }
        public int LoadingFrame { get; set; }

        public int CountryID { get; set; }
        public int Weapon { get; set; }
        public int LoadingProgress;

        public int corpsServerID { get; set; }
        public int corpsIconID { get; set; }
        public int InstanceId { get; set; }

        List<int> _listAttriubte = new List<int>();
        public IList<int> rankAttributeModifier
        {
            get
            {
                // The wrapper is a view over the same list, not a copy, so it reflects every later
                // Clear and Add made by the rank helper.
                return _listAttriubte.AsReadOnly();
            }
        }
        public void SetCharInscriptionPage(List<CharInscription> list)
        {
            // A null list is ignored and the previous page stays. A non-null list is kept by
            // reference, so the caller's later changes to it show up here.
            if (list == null)
            {
                return;
            }
            CombatInsList = list;
        }

        public void SetHeroAbilityList(List<int> list)
        {
            if (list == null)
            {
                return;
            }
            AbilityList = list;
        }
        //modify actor Attribute base on Rank
        void _ModifyActorAttributeWithRank(int iRank)
        {

            try
            {
                //搜索LUA缓存，找到函数，将lua函数入栈
                var luaState = UniluaManager.GetInstance().GetStateFromPackage("Rank");
                var LUA_FUNCTION = "PVE_GROWUP";
                luaState.GetGlobal(LUA_FUNCTION);
                //压入参数
                luaState.PushInteger(iRank);//排位等级
                //从栈顶取出一个数字
                _listAttriubte.Clear();
                // Reads stack slots 1 to 6 as numbers, scales each by 100 and truncates toward
                // zero, so 0.125 becomes 12 and -0.015 becomes -1; Lua hands every number over as
                // a double.
                for (int i = 1; i < 7; ++i)
                {
                    //lua库只支持 double=number
                    int value = (int)(luaState.ToNumber(i) * 100);
                    _listAttriubte.Add(value);
                }
                //弹出栈顶
                luaState.Pop(6);


            }
            catch (Exception e)
            {
                // An exception after the Clear above leaves the list empty or partly filled. The
                // error is logged, not rethrown.
                DevDebug.LogError(string.Format("Fail to adjust actor attribute {0}", e));
            }
        }
    }

    public class CharInscription
    {
        public int ItemID;
        public int Duration;
    }
}
