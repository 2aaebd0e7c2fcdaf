/*
 * Picks which equipped shoe item drives a visual effect, using a Lua state loaded from the
 * ShoesInstEffect package. ChooseUseShoes records each equipped shoe with its grid index, item id,
 * placement counter and grade. A grade is the number of links in the item's parent chain. The list
 * is kept sorted by ascending grade and then newest placement first, and after a removal the first
 * entry becomes the shoe in use. GetShoeLuaEffectid turns the shoe in use into an effect id string
 * through the Lua global DoEffectbyShoes.
 */
using System;
using System.Collections.Generic;



using UnityEngine;

using xGameUtility;

using xGameUtility.Unilua;
using xGameUtility.UniluaManager;

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag
{
    /// <summary>
    /// One equipped shoe: item id, grid index, placement counter and grade, with -1 meaning unset.
    /// </summary>
    public class stShoeOrder
    {
        public int m_id;
        public int m_gridindex;
        public int m_putindex;
        public int m_grad;
        public stShoeOrder()
        {
            m_id = m_gridindex = m_putindex = m_grad = -1;
        }

        public stShoeOrder(int grid,int id,int index, int grad)
        {
            m_id = id;
            m_gridindex = grid;
            m_putindex = index;
            m_grad = grad;
        }

        
    };



    public class ShowOrderManager : TSingleton<ShowOrderManager> , IDisposable
    {
        /// <summary>
        /// Static, so the Lua state is loaded once and shared by every instance.
        /// </summary>
        private static xGameLuaMgr m_luaState;

        /// <summary>
        /// Despite its name this stores the grid index of the shoe in use, as SetUseShoe shows.
        /// </summary>
        private int m_gradindex = -1;

        private int m_shoeid = -1;

        private int m_grade = -1;

        /// <summary>
        /// Serves both as the placement counter for new entries and as the put index of the shoe in
        /// use, since SetUseShoe overwrites it.
        /// </summary>
        private int m_putindex = -1;

        private List<stShoeOrder> m_listShoe = new List<stShoeOrder>();


        #region Fun

        public ShowOrderManager()
        {
            
            // The reset runs only when the static Lua state is still null, that is, for the first
            // instance.
            if (m_luaState == null)
            {
                m_luaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("ShoesInstEffect");
                m_listShoe.Clear();
                SetUseShoe(-1, -1, -1,-1);
            }
        }

        public void Dispose()
        {
            m_listShoe.Clear();
            SetUseShoe(-1, -1, -1, -1);
        }

        #region get
        public string GetShoeLuaEffectid()
        {
            return GetEffectId(m_shoeid);
        }
        #endregion

        /// <summary>
        /// Ids the Lua IsShoes check rejects are ignored; equipping adds an entry and unequipping
        /// removes one by grid index.
        /// </summary>
        public void ChooseUseShoes(int equipindex,int equipid,bool bstate)
        {
            if (IsShoes(equipid) == false)
                return;


            if (bstate == true)
            {
                // Each equip bumps the counter from the current in-use put index; for example,
                // with shoe in use at put 0 the new entry gets put 1.
                m_putindex++;
                int grat = GetGrade(equipid);
                // A higher grade than the shoe in use becomes the shoe in use only when none is
                // set, since m_grade is -1 then.
                if (grat > m_grade)
                {
                    // add
                    AddShoe(equipindex,equipid,grat);
                    if (m_grade == -1)
                    {
                        SetUseShoe(equipindex,equipid,grat,m_putindex);
                        
                    }
                                
                }
                else
                {
                    // An equal or lower grade is added and becomes the shoe in use at once.
                    AddShoe(equipindex,equipid, grat);
                    SetUseShoe(equipindex, equipid, grat,m_putindex);
                }
            }
            else
            {

                DelShoe(equipindex);
                // After a removal the first sorted entry becomes the shoe in use, or all fields go
                // back to -1 when the list is empty.
                GetUseShoeInfoAfterDel();


                
            }

            
            
        }

        #region help fun

        int GetGrade(int id)
        {
            

            bool bChild = TSingleton<selneRo.DataManager.Item.ShopItemCombinationDataMgr>.GetInstance().GetChild(id);

            // When GetChild returns false the grade is 1 without walking the parent chain.
            if (bChild == false)
            {
                return 1;
            }
            int level = 1;

            int iparentid = TSingleton<selneRo.DataManager.Item.ShopItemCombinationDataMgr>.GetInstance().GetParent(id);

            // Each parent found adds one level: an id whose parent P has no parent gives level 2.
            while(iparentid != -1)
            {

                iparentid = TSingleton<selneRo.DataManager.Item.ShopItemCombinationDataMgr>.GetInstance().GetParent(iparentid);
                level++;
            }

            return level;
            
        }

        void AddShoe(int equipindex,int equipid, int grad)
        {
            stShoeOrder st = new stShoeOrder(equipindex,equipid,m_putindex,grad);
            this.m_listShoe.Add(st);

            // Sorting after each add keeps list[0] as the candidate GetUseShoeInfoAfterDel relies
            // on.
            SortShoeList();
        }

        void DelShoe(int equipindex)
        {
            System.Collections.IEnumerator it = this.m_listShoe.GetEnumerator();

            while (it != null && it.MoveNext())
            {
                stShoeOrder st = it.Current as stShoeOrder;

                if (equipindex == st.m_gridindex)
                {
                    this.m_listShoe.Remove(st);
                    // Breaking right after Remove matters, because a List enumerator throws if it
                    // moves on after the list changed.
                    break;
                }
            }


            SortShoeList();
        }

        void SetUseShoe(int equipindex,int equipid, int grad,int putindex)
        {
            this.m_gradindex = equipindex;
            this.m_shoeid = equipid;
            this.m_grade = grad;
            this.m_putindex = putindex;
        }


        /// <summary>
        /// Only the grid index is matched; equipid and putindex are not checked.
        /// </summary>
        bool HavShoe(int equipindex, int equipid, int putindex)
        {


            System.Collections.IEnumerator it = this.m_listShoe.GetEnumerator();

            while (it != null && it.MoveNext())
            {
                stShoeOrder st = it.Current as stShoeOrder;

                if (equipindex == st.m_gridindex)
                {
                  return true;
                }
            }

            return false;
        }

        void GetUseShoeInfoAfterDel()
        {
            if (this.m_listShoe.Count == 0)
            {
                SetUseShoe(-1,-1,-1,-1);
                return;
            }

            stShoeOrder st = m_listShoe[0];

            if (st != null)
            {
                SetUseShoe(st.m_gridindex, st.m_id, st.m_grad,st.m_putindex);
            }
        }


        void SortShoeList()
        {
            this.m_listShoe.Sort((st1, st2) =>
                {
                    if (st1.m_grad < st2.m_grad)
                    {
                        return -1;
                    }
                    else if(st1.m_grad == st2.m_grad)
                    {
                        // Equal grades put the larger put index first, so grades 2 at put 0, 1 at
                        // put 1 and 1 at put 2 sort as put 2, put 1, put 0.
                        return st1.m_putindex <= st2.m_putindex ? 1 : -1;
                    }
                    else
                    {
                        return 1;
                    }
                });
        }


        #endregion





        bool IsShoes(int shoeid)
        {
            if (m_luaState == null)
            {
                return false;
            }


            bool bResult = false;

            // Pushes the IsShoes global and the id, then treats the value at stack index 1 as true
            // only when its string form is "1"; one value is popped afterwards.
            m_luaState.GetGlobal("IsShoes");
            m_luaState.PushInteger(shoeid);
        
            string result = m_luaState.ToString(1);
            bResult = m_luaState.ToString(1).Equals("1");

            m_luaState.Pop(1);


            return bResult;
        }


        string GetEffectId(int shoeid)
        {
            string result = string.Empty;
            if (m_luaState == null)
            {
                return result;
            }

     
            // Negative ids become 0, so with no shoe in use (-1) the lookup runs for 0.
            shoeid = shoeid >= 0 ? shoeid : 0;

            m_luaState.GetGlobal("DoEffectbyShoes");
            m_luaState.PushInteger(shoeid);

            result = m_luaState.ToString(1);



            m_luaState.Pop(1);


            return result;
        }

        #endregion





        #region property
        /// <summary>
        /// Setting these changes only the stored grid index or id of the shoe in use, not its grade
        /// or put index.
        /// </summary>
        public int IndexVal
        {
            get { return m_gradindex; }
            set { this.m_gradindex = value; }
        }

        public int ShoesId
        {
            get { return m_shoeid; }
            set { this.m_shoeid = value; }
        }
        #endregion
    }   
}
