/*
 * Singleton cache of SkillEffectData keyed by effect id, loaded from
 * configs/SkillEffectDataObject, with an optional override map that GetData checks first. Init
 * loads the base map only while it is null, so after Dispose a later Init reloads it. LoadExData
 * likewise loads only while its map is null, so RemoveExData has to run before a different
 * override file can take effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using xGameData.SkillEffect;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.SkillEffect
{
  public class SkillEffectDataManager : TSingleton<SkillEffectDataManager> , IDisposable
  {
            private const string DATA_NAME = "configs/SkillEffectDataObject";
        /// <summary>
        /// Base effect map. It stays null if the config object fails to load, in which case Init
        /// returns false.
        /// </summary>
        Dictionary<int, SkillEffectData> m_effectdata;

            //以下为extern的数据
        private Dictionary<int, SkillEffectData> m_data;
        private Dictionary<int, SkillEffectData> m_dataEx; // 覆盖数据
        public SkillEffectDataManager ()
        {
            Init();
        }

        public bool Init()
        {
            if (m_effectdata == null)
            {
                SkillEffectDataObject data = CUpdateHelper.LoadConfigScriptableObject(DATA_NAME) as SkillEffectDataObject;

                if (data != null)
                {
                    m_effectdata = new Dictionary<int, SkillEffectData>();
                    data.AddToMap(m_effectdata);
                }
            }

            return m_effectdata != null;
        }

            //以下为extern数据
        public void LoadExData(string strDataFile)
        {
            if (m_dataEx == null)
            {
                // For "Arena" the path is configs/SkillEffect/Arena_SkillEffectDataObject.
                SkillEffectDataObject data = CUpdateHelper.LoadConfigScriptableObject(string.Format("configs/SkillEffect/{0}_SkillEffectDataObject", strDataFile)) as SkillEffectDataObject;

                if (data != null)
                {
                    m_dataEx = new Dictionary<int, SkillEffectData>();
                    data.CopyToMap(m_dataEx);
                }
            }
        }
        public void LoadSkillEffectData(int roleID)
        {

        }

        public void RemoveExData()
        {
            if (m_dataEx != null)
            {
                m_dataEx.Clear();
                m_dataEx = null;
            }
        }

        /// <summary>
        /// Clears the base and override maps, so Init has to run again before GetData is used.
        /// </summary>
        public void Dispose()
        {
             if (m_data != null)
            {
                m_data.Clear();
                m_data = null;
            }
            if (m_effectdata != null)
            {
                m_effectdata.Clear();
                m_effectdata = null;
            }
            RemoveExData();
        }

        /// <summary>
        /// An override entry wins over the base entry. A miss in both maps logs an error, except
        /// for id 0, which returns false without logging.
        /// </summary>
        public bool GetData(int id, out SkillEffectData data)
        {
            if(m_dataEx != null)
            {
                m_dataEx.TryGetValue(id, out data);

                if(data != null)
                {
                    return true;
                }
            }
            m_effectdata.TryGetValue(id, out data);
            if(data == null && id != 0)
            {
                DevDebug.LogError(string.Format("查找技能效果数据失败{0}", id));
            }
            return data != null;
        }
    }
}
