/*
 * Defines SkillParam, the argument bundle for one skill cast, and SkillDataManager, a singleton
 * cache of SkillModel records keyed by skill id. Init loads the common SkillDataObject into the
 * main map, and CopyStr fills each model's and level's texts from SkillStringDataManager as
 * entries are copied. Per-role files are merged into the main map on demand by LoadSkillData, and
 * m_loadlist keeps each one from being loaded twice until the next Init or Dispose. An optional
 * extra map, loaded by LoadExData and dropped by RemoveExData, is consulted before the main map in
 * both lookups.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using xGameData.Skill;
using xGameUtility;
using UnityEngine;
using xGameUtility.Helper;
using System;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using xGameData.SkillEffect;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Buff;
using selneRo.Project.UIScript;

namespace selneRo.Project.Assets.Scripts.DataManager
{
    public class SkillParam : EventArgs
    {
        public int EffectIntanceID = 0;
        public float EffectAngle = 0;//释放角度
        public Vector3 loc = Vector3.zero;
        public Vector3 Targetloc = Vector3.zero;
        public DynamicCharactor raiser = null;
        public List<DynamicCharactor> listTarget = new List<DynamicCharactor>();
        public bool ForceRelease = false;
        private int m_skillsourcetype = 0;
        public int SkillIntanceID = 0;
        public int AIObjectSycID = 0;
        public int SkillID = 0;

        public SkillParam()
        {

        }

        public static SkillParam AutoCreate()
        {
            return new SkillParam();
        }

        /// <summary>
        /// Resets all eleven fields to their initial values.
        /// </summary>
        void Clear()
        {
            EffectIntanceID = 0;
            // loc and Targetloc are Vector3 fields, so Set changes them in place. listTarget keeps
            // its list instance and only drops its entries.
            loc.Set(0, 0, 0);
            Targetloc.Set(0, 0, 0);
            raiser = null;
            listTarget.Clear();
            ForceRelease = false;
            SkillSourceType = 0;
            AIObjectSycID = 0;
            SkillIntanceID = 0;
            EffectAngle = 0;
            SkillID = 0;
        }

        SkillParam Clone()
        {
            SkillParam temp = new SkillParam();
            return temp;
        }

        public int SkillSourceType
        {
            get
            {
                return this.m_skillsourcetype;
            }
            set
            {
                this.m_skillsourcetype = value;
            }
        }
        /// <summary>
        /// A negative source type marks the cast as critical. For example, -1 gives true, while 0
        /// (the default) or any positive value gives false.
        /// </summary>
        public bool IsSkillCri
        {
            get
            {
                return (this.m_skillsourcetype < 0);
            }
        }
    }

     //数据管理器
    public class SkillDataManager : TSingleton<SkillDataManager> , IDisposable
    {
        /// <summary>
        /// Main skill map, filled by Init and extended by LoadSkillData. It is null again after
        /// Dispose.
        /// </summary>
        IDictionary<int, SkillModel> m_mapSkillMdl;
        /// <summary>
        /// Extra skill map from LoadExData. When present, its entry wins over the main map for the
        /// same id.
        /// </summary>
        IDictionary<int, SkillModel> m_mapSkillMdlEx; //额外技能数据

        /// <summary>
        /// Paths of role files already requested. A path stays recorded even if loading it returned
        /// no data, so it is not retried.
        /// </summary>
        List<string> m_loadlist = new List<string>();
        public SkillDataManager()
        {
            Init();
        }

        public void Init()
        {
            // Creates the string manager first so CopyStr can read names and descriptions while
            // models are copied.
            TSingleton<SkillStringDataManager>.GetInstance();
            SkillDataObject data = CUpdateHelper.LoadConfigScriptableObject("configs/SkillData/SkillDataObject_Common") as SkillDataObject;

            if (data != null)
            {
                if (m_mapSkillMdl == null)
                {
                    m_mapSkillMdl = new Dictionary<int, SkillModel>();
                }
                // Clearing the loaded-path list together with the map means role files requested
                // earlier are loaded again on their next LoadSkillData. If the common file fails
                // to load, both are left as they were.
                m_mapSkillMdl.Clear();
                m_loadlist.Clear();

                data.CopyToMap(m_mapSkillMdl, CopyStr);
            }
        }

        public void ReInit()
        {
            // Reloads strings, then drops the main map, extra map and role list before reloading
            // the common file. The extra map has to be loaded again afterwards.
            TSingleton<SkillStringDataManager>.GetInstance().ReInit();
            Dispose();
            Init();
        }

        public void LoadSkillData(int roleid)
        {
            // Role 1001 gives configs/SkillData/SkillDataObject_1001. When GetSkillModel finds the
            // main map null, it calls this even with its default roleid of -1, giving
            // SkillDataObject_-1.
            string path = string.Format("configs/SkillData/SkillDataObject_{0}", roleid);

            if(m_loadlist.Contains(path))
            {
                return;
            }
            m_loadlist.Add(path);
            SkillDataObject data = CUpdateHelper.LoadConfigScriptableObject(path) as SkillDataObject;

            if (data != null)
            {
                if (m_mapSkillMdl == null)
                {
                    m_mapSkillMdl = new Dictionary<int, SkillModel>();
                }
                // Unlike Init, the map is not cleared first, so role entries sit alongside the
                // common ones.
                data.AddToMap(m_mapSkillMdl, CopyStr);
            }
        }

        /// <summary>
        /// Callback passed to the data object while entries are copied; either argument may be
        /// null. A non-null argument gets its texts only if SkillStringDataManager has an entry for
        /// that skill id, and a level description is picked by the level's own Level.
        /// </summary>
        void CopyStr(SkillModel skill, SkillLevel level)
        {
            SkillStringData data;

            if (skill != null && TSingleton<SkillStringDataManager>.GetInstance().GetData(skill.ID, out data) && data != null)
            {
                skill.Desc = data.Des;
                skill.Name = data.Name;
            }
            if (level != null && TSingleton<SkillStringDataManager>.GetInstance().GetData(level.SkillID, out data) && data != null)
            {
                level.Des = data.GetlevelDes(level.Level);
            }
        }

        public  void LoadExData(string strDataFile)
        {
            // For "Arena" the path is configs/Arena_SkillDataObject_Common.
            SkillDataObject data = CUpdateHelper.LoadConfigScriptableObject(string.Format("configs/{0}_SkillDataObject_Common", strDataFile)) as SkillDataObject;

            if (data != null)
            {
                // Each successful load replaces the extra map with a new one. A missing file
                // leaves the previous extra map in place.
                m_mapSkillMdlEx = new Dictionary<int, SkillModel>();
                data.CopyToMap(m_mapSkillMdlEx, CopyStr);
            }
        }

        public void RemoveExData()
        {
            if(m_mapSkillMdlEx != null)
            {
                m_mapSkillMdlEx.Clear();
                m_mapSkillMdlEx = null;
            }
        }

        /// <summary>
        /// Looks in the extra map, then in the main map. With a positive roleid, a miss triggers
        /// LoadSkillData for that role before the lookup is repeated. Role data only goes into the
        /// main map, so for id 5 and role 3 missing from the extra map, the role file is loaded,
        /// the extra map still misses, and the main-map lookup can then find 5.
        /// </summary>
        public SkillModel GetSkillModel(int id, int roleid = -1)
        {
            if(m_mapSkillMdl == null)
            {
                LoadSkillData(roleid);
            }

            if (m_mapSkillMdl == null)
            {
                return null;
            }

            SkillModel data;

            if(m_mapSkillMdlEx != null)
            {
                if(roleid > 0 && !m_mapSkillMdlEx.TryGetValue(id, out data))
                {
                    LoadSkillData(roleid);
                }

                // Repeated because with roleid <= 0 the TryGetValue above is short-circuited and
                // never runs.
                m_mapSkillMdlEx.TryGetValue(id, out data);

                if (data != null)
                {
                    return data;
                }
            }

            if (roleid > 0 && !m_mapSkillMdl.TryGetValue(id, out data))
            {
                LoadSkillData(roleid);
            }

            m_mapSkillMdl.TryGetValue(id, out data);

            return data;
        }

        /// <summary>
        /// Levels are 1-based, so level 3 returns m_lstSkillLv[2]. A level above the list count
        /// falls through to the main map and then to null. Unlike GetSkillModel, this never loads
        /// role data.
        /// </summary>
        public SkillLevel GetSkillLevelModel(int id, int level)
        {
            if (m_mapSkillMdl == null || level < 1)
            {
                return null;
            }

            SkillModel data;
            if (m_mapSkillMdlEx != null)
            {
                m_mapSkillMdlEx.TryGetValue(id, out data);

                if (data != null && data.m_lstSkillLv != null && data.m_lstSkillLv.Count >= level)
                {
                    return data.m_lstSkillLv[level - 1];
                }
            }

            m_mapSkillMdl.TryGetValue(id, out data);

            if (data != null && data.m_lstSkillLv != null && data.m_lstSkillLv.Count >= level)
            {
                return data.m_lstSkillLv[level - 1];
            }

            return null;
        }

        public void Dispose()
        {
            if (m_mapSkillMdl != null)
            {
                m_mapSkillMdl.Clear();
                m_mapSkillMdl = null;
            }

            if (m_mapSkillMdlEx != null)
            {
                m_mapSkillMdlEx.Clear();
                m_mapSkillMdlEx = null;
            }

            // Forgetting the loaded paths lets role files be loaded again after the next Init.
            m_loadlist.Clear();
        }
    }
}
