#region Class Comment
/********************************************************************
**	Desc： BuffActionMgr		Buff管理器
*********************************************************************/
#endregion

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff
{
    /// <summary>
    /// Holds the buffs attached to one character and runs their lifecycle. AddBuff checks immunity,
    /// miss and stacking rules, takes an instance from BuffCachePool, starts it, dispels matching
    /// buffs and raises the add-buff event. Update advances running buffs and collects stopped
    /// ones, which are then passed to _RemoveBuff and handed to BuffCachePool.RemoveBuff. Save
    /// writes each running buff that has data and is not awaiting deletion; Load reads the same
    /// layout back through _AddLoadBuff and lets each buff read its own data. Lookups use
    /// _FindBuffWithDataID, a lazy iterator over the live list, so callers that remove buffs first
    /// copy its results into a separate list.
    /// </summary>
    public class BuffActionMgr : IDisposable
    {
        private DynamicCharactor m_context;	//拥有管理器的目标
        /// <summary>
        /// Buffs currently attached, in the order they were added.
        /// </summary>
        private List<DynamicActorBuff> m_listBuff = new List<DynamicActorBuff>();
        /// <summary>
        /// Buffs found stopped during Update. They are removed only after the update loop, so
        /// m_listBuff does not change while it is being indexed. Save also skips anything listed
        /// here.
        /// </summary>
        private List<DynamicActorBuff> m_deleteBuff = new List<DynamicActorBuff>();
        
        public BuffActionMgr(DynamicCharactor context)
        {
            m_context = context;
        }

        /// <summary>
        /// Looks up the owner by instance ID. If no character has that ID, m_context is null and
        /// AddBuff and RemoveBuff return false.
        /// </summary>
        public BuffActionMgr(int Id)
        {
            m_context = DynamicCharactorMgr.GetInstance().FindCharactor(Id);
        }

        /// <summary>
        /// Static scratch list shared by every manager and cleared at the start of each Save.
        /// </summary>
        private static List<DynamicActorBuff> slistBufftoSave = new List<DynamicActorBuff>();

        public void Save(BinaryWriter bw)
        {
			slistBufftoSave.Clear();
			for(int i = 0; i < m_listBuff.Count; i++)
				if(m_listBuff[i].State == BuffBaseAction<DynamicCharactor>.BuffState.EBS_RUNNING && m_listBuff[i].Data != null
					&& !m_deleteBuff.Contains(m_listBuff[i]))
					slistBufftoSave.Add(m_listBuff[i]);

			// Record layout: the count, then for each buff its data ID, creator type and creator
			// team, then either instance ID, creator ID and target ID or a single -1, then the
			// buff's own Save data. Load reads in this order.
			bw.Write(slistBufftoSave.Count);
			for(int i = 0; i < slistBufftoSave.Count; i++)  
            {
				bw.Write(slistBufftoSave[i].Data.ID);
				bw.Write((int)slistBufftoSave[i].CreatorType);
				bw.Write(slistBufftoSave[i].CreatorTeam);

                BaseBuffParam param = slistBufftoSave[i].Param();
                // A negative instance ID gets the same -1 marker as a missing param, so Load
                // restores neither.
                if (param != null && param.BuffIntanceID >= 0)
                {
                    bw.Write(param.BuffIntanceID);
                    bw.Write(param.CreatorID);
                    bw.Write(param.TargetID);
                }
                else
                {
                    bw.Write(-1);
                }
                slistBufftoSave[i].Save(bw);
			}	        
        }


        /// <summary>
        /// Does the tail of AddBuff for saved buffs, without its immunity, miss, stacking and
        /// dispel steps.
        /// </summary>
        private bool _AddLoadBuff(int iBuffDataID, CharactorDataDefine.EACTORROLETYPE eCreatorType, int iCreatorTeam, BaseBuffParam param)
        {
            DynamicActorBuff buff = TSingleton<BuffCachePool>.GetInstance().GetBuff(iBuffDataID);

            if (buff == null)
            {
                return false;
            }
            buff.CreatorType = eCreatorType;
            buff.CreatorTeam = iCreatorTeam;
            // Concrete buffs such as 1008 use Context inside Start, so SetContext must come first.
            buff.SetContext(m_context, param);
            if (!buff.Start(param))
            {
                return false;
            }
            lock (m_listBuff)
            {
                m_listBuff.Add(buff);
            }
            // 发送添加Buff事件
            AddBuffArgs e = TEventArgs<AddBuffArgs>.AutoCreate();
            // param is used here without a null check. Load always passes a newly built one.
            e.iCreatorID = param.CreatorID;
            e.eCreatorType = (int)eCreatorType;
            e.iBuffDataID = iBuffDataID;
            e.iCreatorTeam = iCreatorTeam;
            e.buff = buff;

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_EVENT_ADD_BUFF, m_context, e);

            return true;
        }

        public bool Load(BinaryReader br)
        {
            try
            {
                // The loop counts down from the saved count. A count of 0 or less reads no
                // records.
                for (int xCounter = br.ReadInt32(); xCounter > 0; xCounter--)
                {
                    int iBuffDataID = br.ReadInt32();
                    CharactorDataDefine.EACTORROLETYPE eCreatorType = (CharactorDataDefine.EACTORROLETYPE)br.ReadInt32();
                    int iCreatorTeam = br.ReadInt32();

                    SkillEffectData data = null;
                    int iBuffIntanceID = br.ReadInt32();
                    // A -1 instance ID means no creator or target IDs were written for this
                    // record.
                    if (iBuffIntanceID >= 0)
                    {
                        int iCreaterID = br.ReadInt32();
                        int iTargetID = br.ReadInt32();

                        if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(iBuffDataID, out data))
                        {
                            BaseBuffParam param = new BaseBuffParam(data, iBuffIntanceID, iCreaterID, iTargetID, iCreaterID, 0);
                            if (_AddLoadBuff(iBuffDataID, eCreatorType, iCreatorTeam, param))
                            {
                                // The new buff is the last list entry because _AddLoadBuff just
                                // appended it. It then reads its own saved data from the stream.
                                if (!m_listBuff[m_listBuff.Count - 1].Load(br))
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                DevDebug.LogError(string.Format("BattlePlayerBagManager AddBuff error {0}", iBuffDataID));
                                // A record that cannot be re-added stops the whole load, because
                                // its own data would stay unread and the following records would
                                // be read from the wrong place.
                                return false;
                            }
                        }
                        else
                        {
                            // The effect is no longer in the table: its saved data is read past.
                            br.ReadSingle();
                        }
                    }
                    else
                    {
                        // The buff's own data (DynamicActorBuff.Save: its elapsed time, one float)
                        // was still written, so it is read past.
                        br.ReadSingle();
                    }
                }
                return true;
            }
            catch (System.Exception e)
            {
                // Any read error, such as a stream that ends early, is logged and returned as
                // false. Buffs added before the error stay in the list.
                DevDebug.LogError(string.Format("BattlePlayerBagManager Load error {0}", e.ToString()));
                return false;
            }
        }

        /// <summary>
        /// 添加一个新的Buff
        /// iBuffDataID		buff的dataid
        /// eCreatorType	创建者的类型
        /// iCreatorTeam	创建者的Team
        /// param			buff参数
        /// </summary>
        /// <param name="iBuffDataID"></param>
        /// <param name="eCreatorType"></param>
        /// <param name="iCreatorTeam"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool AddBuff(int iBuffDataID, CharactorDataDefine.EACTORROLETYPE eCreatorType, int iCreatorTeam, BaseBuffParam param)
        {
            if (m_context == null)
            {
                return false;
            }

            if (param == null)
            {
                return false;
            }

            // 获取buff数据
            SkillEffectData buffData;
            // Whether the ID is known is decided by the null check on buffData, not by GetData's
            // return value.
            TSingleton<SkillEffectDataManager>.GetInstance().GetData(iBuffDataID, out buffData);

            if (buffData == null)
            {
                return false;
            }

            // 免疫buff,检查对应的buff状态。
            bool bImmune = false;
            int i = 0;
            for (; i < m_listBuff.Count; i++)
            {
                // Any attached buff whose data can immune the new buff's dispel types blocks the
                // add completely.
                if (m_listBuff[i].Data.CanImmuneBuff(buffData.BuffDispelTypeList))
                {
                    bImmune = true;
                    break;
                }
            }

            if (bImmune)
            {
                return false;
            }

            // miss,检查miss状态
            bool bMiss = CharactorHelper.CheckAndNotifyMiss(m_context, false, iBuffDataID);
            if (bMiss)
            {
                return false;
            }

            #region 计算是否需要删除重复的状态
            // 找到所有相同的buffdataid
            IEnumerator it = _FindBuffWithDataID(iBuffDataID);
            // Matches are copied first because _RemoveBuff changes m_listBuff, which the lazy
            // iterator walks by index.
            List<DynamicActorBuff> buffList = new List<DynamicActorBuff>();
            while (it.MoveNext())
            {
                buffList.Add(it.Current as DynamicActorBuff);
            }

            if (buffList.Count > 0)
            {
                // 遍历处理所有creator一样的状态
                for (i = 0; i < buffList.Count; i++)
                {
                    // With the same creator, the existing buff's blend type decides: ADDOVERLAY
                    // adds a layer and returns true without a new instance, REPLACE removes the
                    // old buff, and ABANDON keeps it. With another creator, the old buff is
                    // removed only for REPLACE. Any other type lets both stay.
                    if (buffList[i].CreatorID == param.CreatorID)
                    {
                        // 叠加层数
						if (buffList[i].Data.CheckType == SkillEffectDataDefine.EBuffBlendType.EBBT_ADDOVERLAY)
						{
                            buffList[i].AddOverLay();
							return true;
						}
                        if (buffList[i].Data.CheckType == SkillEffectDataDefine.EBuffBlendType.EBBT_REPLACE)
                            _RemoveBuff(buffList[i]);
                        else if (buffList[i].Data.CheckType == SkillEffectDataDefine.EBuffBlendType.EBBT_ABANDON)
                        {
                            bool ishave = false;
                            // buffList[i] is itself still in m_listBuff here, so this search finds
                            // a match and the add is abandoned.
                            for (int j = 0; j < m_listBuff.Count; j++)
                            {
                                if (m_listBuff[j].CreatorID == buffList[i].CreatorID && buffList[i].Data.ID == m_listBuff[j].Data.ID)
                                {
                                    ishave = true;
                                    break;
                                }
                            }
                            //	有同类型BUFF则放弃添加
                            if (ishave)
                            {
                                // Returns true although nothing new was added, the same result an
                                // overlay gives.
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // 优先级
                        if (buffList[i].Data.CheckType == SkillEffectDataDefine.EBuffBlendType.EBBT_REPLACE)
                            _RemoveBuff(buffList[i]);
                    }
                }
                buffList.Clear();
            }
            #endregion

            // 添加buff
            DynamicActorBuff buff = TSingleton<BuffCachePool>.GetInstance().GetBuff(iBuffDataID);

            if (buff == null)
            {
                return false;
            }

            buff.CreatorType = eCreatorType;
            buff.CreatorTeam = iCreatorTeam;
            buff.SetContext(m_context, param);
            if (!buff.Start(param))
            {
                // The failed buff is not in m_listBuff yet, so _RemoveBuff mainly hands it to
                // BuffCachePool.RemoveBuff.
                _RemoveBuff(buff);
                return false;
            }

            // Dispelling runs before the new buff joins m_listBuff, so it cannot dispel itself
            // even if its own dispel types match.
            for (i = 0; i < buff.Data.DispelCount; i++)
            {
                DispleBuff(buff.Data.Disples[i]);
            }

            // 添加到列表里面
            lock (m_listBuff)
            {
                m_listBuff.Add(buff);
            }
            // 发送添加Buff事件
            AddBuffArgs e = TEventArgs<AddBuffArgs>.AutoCreate();
            e.iCreatorID = param.CreatorID;
            e.eCreatorType = (int)eCreatorType;
            e.iBuffDataID = iBuffDataID;
            e.iCreatorTeam = iCreatorTeam;
            e.buff = buff;

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_EVENT_ADD_BUFF, m_context, e);
            return true;
        }

        /// <summary>
        /// Matching buffs are flagged and stopped, but this method does not remove them from
        /// m_listBuff.
        /// </summary>
        internal void DispleBuff(int displeType)
        {
            List<DynamicActorBuff> buffList = new List<DynamicActorBuff>();

            for (int i = 0; i < m_listBuff.Count; i++)
            {
                if (m_listBuff[i].Data.CanDispel)
                {
                    for (int j = 0; j < m_listBuff[i].Data.BuffDispelTypeList.Count; j++)
                    {
                        // A buff whose dispel list contains displeType more than once is added to
                        // buffList once per match and so is stopped more than once.
                        if (m_listBuff[i].Data.BuffDispelTypeList[j] == displeType)
                        {
                            buffList.Add(m_listBuff[i]);
                        }
                    }
                }
            }

            for (int i = 0; i < buffList.Count; i++)
            {
                buffList[i].SetDispleFlag(true);
                buffList[i].Stop();
            }
        }

        /// <summary>
        /// 移除Buff
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="iBuffDataID">Buff数据ID</param>
        /// <param name="CreatorID">创建者唯一ID</param>
        /// <returns></returns>
        public bool RemoveBuff(int InstanceID, int iBuffDataID, int CreatorID)
        {

            if (m_context == null)
            {
                return false;
            }

            // 找到所有相同的buffdataid
            IEnumerator it = _FindBuffWithDataID(iBuffDataID);

            List<DynamicActorBuff> buffList = new List<DynamicActorBuff>();
            while (it.MoveNext())
            {
                buffList.Add(it.Current as DynamicActorBuff);
            }

            for (int i = 0; i < buffList.Count; i++)
            {
                _RemoveBuff(buffList[i]);
            }
            buffList.Clear();

            return true;
        }
        /// <summary>
        /// Among buffs with the data ID, only those whose EffectInstanceID matches are removed.
        /// </summary>
        public bool RemoveBuff(int EffectIntanceID,int InstanceID, int iBuffDataID, int CreatorID)
        {

            if (m_context == null)
            {
                return false;
            }

            // 找到所有相同的buffdataid
            IEnumerator it = _FindBuffWithDataID(iBuffDataID);

            List<DynamicActorBuff> buffList = new List<DynamicActorBuff>();
            while (it.MoveNext())
            {
                buffList.Add(it.Current as DynamicActorBuff);
            }

            for (int i = 0; i < buffList.Count; i++)
            {
                if (buffList[i].EffectInstanceID == EffectIntanceID)
                {
                    _RemoveBuff(buffList[i]);
                }
            }
            buffList.Clear();

            return true;
        }
        public bool HasBuff(int iBuffDataID, int CreatorID)
        {
            IEnumerator it = _FindBuffWithDataID(iBuffDataID);
            while (it.MoveNext())
            {
                DynamicActorBuff buff = it.Current as DynamicActorBuff;
                if (buff.CreatorID == CreatorID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Lazy iterator: m_listBuff is read only as the caller calls MoveNext, so it reflects the
        /// list at that moment.
        /// </summary>
        public IEnumerator GetBuff(int iBuffDataID, int CreatorID)
        {
            for (int iIndex = 0; iIndex < m_listBuff.Count; ++iIndex)
            {
                if (m_listBuff[iIndex].Data.ID == iBuffDataID && m_listBuff[iIndex].CreatorID == CreatorID)
                {
                    yield return m_listBuff[iIndex];
                }
            }
        }
        /// <summary>
        /// Matches on the buff's InstanceID only, not on its data ID.
        /// </summary>
        public IEnumerator GetHeroListBuff(int IntanceId)
        {
            for (int iIndex = 0; iIndex < m_listBuff.Count; ++iIndex)
            {
                if (m_listBuff[iIndex].InstanceID == IntanceId)
                {
                    yield return m_listBuff[iIndex];
                }
            }
        }
         //判断是否有效果
        public bool HasEffect(int iBuffDataID)
        {
            IEnumerator it = _FindBuffWithDataID(iBuffDataID);
            if (it.MoveNext())
            {
                return true;
            }
            return false;
        }

        //判断是否存在效果类别
        public bool HasEffectByType(int iBuffDataID)
        {
            for (int i=0; i<m_listBuff.Count; ++i)
            {
                // The argument is compared with each buff's BuffType cast to int, not with its
                // data ID.
                if((int)m_listBuff[i].Data.BuffType == iBuffDataID)
                {
                    return true;
                }
            }
            return false;
        }
        


        /// <summary>
        /// 修改有效时间
        /// </summary>
        /// <param name="buffDataID"></param>
        /// <param name="pastTime"></param>
        public void EditEffectPastTime(int buffDataID, float pastTime)
        {
            IEnumerator it = _FindBuffWithDataID(buffDataID);
            // Only the first buff with the data ID has its time edited. Others with the same ID
            // are left as they are.
            if (it.MoveNext())
            {
                (it.Current as DynamicActorBuff).EditPastTime(pastTime);
            }
        }

        /// <summary>
        /// 找到有效果DataID的所有Buff列表
        /// 返回DynamicActorBuff类型的迭代器
        /// </summary>
        /// <param name="iBuffDataID"></param>
        /// <returns></returns>
        public IEnumerator GetEffectByID(int iBuffDataID)
        {
            return _FindBuffWithDataID(iBuffDataID);
        }
        /// <summary>
        /// Buffs that are stopped, or whose Context has gone, are queued in m_deleteBuff instead of
        /// being removed inline. Removing from m_listBuff inside this index loop would skip the
        /// next buff.
        /// </summary>
        public void Update(float fElapseTime)
        {
            // 更新并删除完成的buff
            for (int i = 0; i < m_listBuff.Count; ++i)
            {
                DynamicActorBuff buff = m_listBuff[i];
                if (buff.State == BuffBaseAction<DynamicCharactor>.BuffState.EBS_STOP || buff.Context == null)
                {
                    // Stop is called here even for a buff already in the stop state, so every Stop
                    // implementation must tolerate being called a second time.
                    buff.Stop();
                    m_deleteBuff.Add(buff);
                    continue;
                }

                buff.BuffUpdate(fElapseTime);

            }

            // 删除
            for (int i = 0; i < m_deleteBuff.Count; ++i)
            {
                // A ground buff kept by the PVE rule in _RemoveBuff stays in m_listBuff and is
                // found and stopped again on the next Update.
                _RemoveBuff(m_deleteBuff[i]);
            }
            m_deleteBuff.Clear();
        }

        public void Dispose()
        {
            // Every buff, live or pending deletion, goes to BuffCachePool.RemoveBuff without a
            // call to Stop.
            for (int i = 0; i < m_listBuff.Count; ++i)
            {
                TSingleton<BuffCachePool>.GetInstance().RemoveBuff(m_listBuff[i]);
            }
            m_listBuff.Clear();

            for (int i = 0; i < m_deleteBuff.Count; ++i)
            {
                TSingleton<BuffCachePool>.GetInstance().RemoveBuff(m_deleteBuff[i]);
            }
            m_deleteBuff.Clear();
        }

        //移除Buff
        private void _RemoveBuff(DynamicActorBuff buff)
        {
            if (buff == null)
            {
                return;
            }
            // In PVE, a buff of type EBET_OnGround is kept while its m_stop flag is false. Every
            // removal path, including Update's cleanup, passes through this check.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE &&
                buff.Data.BuffType == SkillEffectDataDefine.EBuffEffectType.EBET_OnGround
                && !buff.m_stop)
            {
                return;
            }
            RemoveBuffArgs e = TEventArgs<RemoveBuffArgs>.AutoCreate();
            e.iBuffDataID = buff.Data.ID;
            e.buff = buff;

            lock (m_listBuff)
            {
                m_listBuff.Remove(buff);
            }
            TSingleton<BuffCachePool>.GetInstance().RemoveBuff(buff);
        }
        /// <summary>
        /// Iterates by index and re-reads Count on each step, so additions or removals made while a
        /// caller walks it change what it yields.
        /// </summary>
        private IEnumerator _FindBuffWithDataID(int iDataID)
        {
            for (int iIndex = 0; iIndex < m_listBuff.Count; ++iIndex)
            {
                if (m_listBuff[iIndex].Data.ID == iDataID)
                {
                    yield return m_listBuff[iIndex];
                }
            }
        }
    }
}
