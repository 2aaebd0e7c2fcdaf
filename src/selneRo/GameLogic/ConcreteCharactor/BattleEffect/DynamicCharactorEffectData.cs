/*
 * Holds a character's fixed set of thirteen battle effect models and remembers cooldowns per model
 * ID so they survive slot changes. Init allocates the models once and listens to the level's
 * battle-start notifier. On the first true value it subscribes to every slot of the owner's battle
 * equipment bag, and each slot change reruns _ItemChange. That method resets item effects whose
 * item left the bag, storing their cooldown first, then binds each usable item slot to the model
 * at the same index with its skill ID and remembered cooldown. Index 7 serves as the boss effect
 * slot, and Update ticks the models and counts remembered cooldowns down to zero.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
namespace selneRo.GameLogic.ConcreteCharactor.BattleEffect
{
    /// <summary>
    /// Remembered cooldown for one effect model ID. Model stays -1 until MemoryCD assigns it.
    /// </summary>
    public class EffectCD
    {
        public int Model = -1;
        /// <summary>
        /// Seconds left, lowered by Update and never below 0.
        /// </summary>
        public float CDTime;
    }

    public class DynamicCharactorEffectData : System.IDisposable
    {
        Project.Assets.Scripts.GameLogic.PlayerBag.PlayerBag mPack;
        /// <summary>
        /// Thirteen models are allocated once and kept for the object's life. Bag slot indexes and
        /// the boss index 7 address this array directly.
        /// </summary>
        private HeroBattleEffectModel[] m_BattleEffects;
        Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor m_context;
        /// <summary>
        /// Cooldowns kept here outlive the model they came from, so an item that is removed and
        /// re-equipped resumes its remaining cooldown through GetCD.
        /// </summary>
        List<EffectCD> m_EffectCDList = new List<EffectCD>();
        public DynamicCharactorEffectData(Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor actor)
        {
            Init(actor);
        }

        /// <summary>
        /// The array is created only while it is still null, so a repeated Init keeps the existing
        /// models and rebinds the context.
        /// </summary>
        public void Init(Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor actor)
        {
            m_context = actor;
            do
            {
                if (m_BattleEffects == null)
                {
                    m_BattleEffects = new HeroBattleEffectModel[13];
                    for (int i = 0; i < m_BattleEffects.Length; i++)
                    {
                        HeroBattleEffectModel model = new HeroBattleEffectModel();
                        m_BattleEffects[i] = model;
                    }
                }
            } while (false); 
            LevelInfoManager.GetInstance().m_BattleStarted.AddListener(_OnBattleStartStateChanged);
        }

        /// <summary>
        /// Returns null for an index at or past the end instead of throwing.
        /// </summary>
        public HeroBattleEffectModel this[int index]
        {
            get
            {
                if (index >= m_BattleEffects.Length)
                {
                    return null;
                }
                return m_BattleEffects[index];
            }
        }

        public int Length
        {
            get
            {
                return m_BattleEffects.Length;
            }
        }

        public bool UseBattleBossEffect(int index, Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor rasier)
        {
            if (m_BattleEffects == null || m_BattleEffects.Length <= index)
            {
                return false;
            }
            if (m_BattleEffects[index] == null)
            {
                return false;
            }
            return m_BattleEffects[index].UseBossEffect(rasier);
        }
        public float GetReleaseDis(int index)
        {
            if (m_BattleEffects == null || m_BattleEffects.Length <= index)
            {
                return 0;
            }
            if (m_BattleEffects[index] == null)
            {
                return 0;
            }
            return m_BattleEffects[index].MaxReleaseDis;
        }

        /// <summary>
        /// Every model with a matching ID is used and has its cooldown remembered. The result is
        /// true whenever the array exists, even if nothing matched.
        /// </summary>
        public bool AfterUseItem(int ModID)
        {
            if (m_BattleEffects == null)
            {
                return false;
            }

            for (int i = 0; i < m_BattleEffects.Length; i++)
            {
                if (ModID == m_BattleEffects[i].ID)
                {
                    m_BattleEffects[i].UseEffect();
                    MemoryCD(i);
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the cooldown on every model whose ID matches and leaves the remembered cooldown
        /// list untouched.
        /// </summary>
        public void SetItemCD( int ModID,int CD)
        {
            if (m_BattleEffects == null)
            {
                return ;
            }

            for (int i = 0; i < m_BattleEffects.Length; i++)
            {
                if (ModID == m_BattleEffects[i].ID)
                {
                    m_BattleEffects[i].CD = CD;
                }
            }
        }
        /// <summary>
        /// 根据ID来移除战斗效果模型
        /// </summary>
        public bool RemoveBattleEffectModelByID(int modelID)
        {
            if (m_BattleEffects == null)
            {
                return false;
            }
            // Only the first model with this ID is reset, and its array slot keeps the reset
            // object.
            HeroBattleEffectModel model = GetEffectModelByID(modelID);
            if (model == null)
            {
                return false;
            }
            model.Reset();
            return true;
        }

        /// <summary>
        /// 添加英雄战斗Boss效果模型
        /// </summary>
        public bool AddBattleBossEffectModel(HeroBattleEffectModel model)
        {
            if (m_BattleEffects == null)
            {
                return false;
            }
            // Only boss-type models are accepted, and the passed object itself replaces the model
            // at index 7.
            if (model.EType != BATTLEEFFECTTYPE.Effect_Boss)
            {
                return false;
            }
            _AddBossEffectModel(model);
            return true; 
        }
        /// <summary>
        /// 设置战斗Boss技能效果
        /// </summary>
        public void SetBattleBossEffectModel( int skiiid, BATTLEEFFECTTYPE stype)
        {
            if (m_BattleEffects == null)
            {
                return ;
            }
            // Changes the ID and type of the existing boss model in place rather than replacing
            // it.
            if (m_BattleEffects.Length > 7 && m_BattleEffects[7] != null)
            {
                m_BattleEffects[7].ID = skiiid;
                m_BattleEffects[7].EType = stype;
            }
        }


        /// <summary>
        /// 移除英雄战斗Boss效果模型
        /// </summary>
        public bool RemoveBattleBossEffectModel()
        {
            if (m_BattleEffects == null)
            {
                return false;
            }
            _RemoveBossEffectModel();
            return true;
        }



        public bool HasEffectModel(int skillid)
        {
            if (m_BattleEffects == null)
            {
                return false;
            }
            for (int i = 0; i < m_BattleEffects.Length; i++)
            {
                if (skillid == m_BattleEffects[i].ID)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// A linear scan that returns the first model whose ID matches.
        /// </summary>
        public HeroBattleEffectModel GetEffectModelByID(int modelID)
        {
            if (m_BattleEffects == null)
            {
                return null;
            }
            for (int i = 0; i < m_BattleEffects.Length; i++)
            {
                if (modelID == m_BattleEffects[i].ID)
                {
                    return m_BattleEffects[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Matches by the bound slot's item ID rather than the model ID, skipping models with no
        /// slot or an empty slot.
        /// </summary>
        public HeroBattleEffectModel GetEffectModelByItemID(int modelID)
        {
            if (m_BattleEffects == null)
            {
                return null;
            }
            for (int i = 0; i < m_BattleEffects.Length; i++)
            {
                if (m_BattleEffects[i].Slot == null || m_BattleEffects[i].Slot.PropItem == null)
                {
                    continue;
                }
                if (modelID == m_BattleEffects[i].Slot.PropItem.ID)
                {
                    return m_BattleEffects[i];
                }
            }
            return null;
        }

        public void Update(float fElpaseTime)
        {
            if (m_BattleEffects == null)
            {
                return;
            }
            for (int i = 0; i < m_BattleEffects.Length; i++)
            {
                m_BattleEffects[i].Update(fElpaseTime);
            }

            for(int i = 0; i < this.m_EffectCDList.Count;i++)
            {
                // Example: 0.5 seconds left and a frame of 0.8 gives max(0, -0.3) = 0, so entries
                // stay in the list at zero instead of being removed.
                this.m_EffectCDList[i].CDTime = Math.Max(0, this.m_EffectCDList[i].CDTime - fElpaseTime);
            }
        }

        /// <summary>
        /// Models are reset but the array itself is kept. Removing the battle-start listener here
        /// also covers the case where the battle never started and the handler never unsubscribed
        /// itself.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < m_BattleEffects.Length; i++)
            {
                m_BattleEffects[i].Reset(); 
            }
            m_EffectCDList.Clear(); 
            LevelInfoManager.GetInstance().m_BattleStarted.RemoveListener(_OnBattleStartStateChanged);
            m_context = null;
        }

        public EffectCD GetCDEffect(int ModelID)
        {
            return m_EffectCDList.Find(data =>
            {
                return ModelID == data.Model;
            });
        }

        /// <summary>
        /// Lookup order is a remembered cooldown first, then the bound model's CD, and otherwise 0.
        /// </summary>
        public float GetCD(int ModelID)
        {
           var temp = m_EffectCDList.Find(data =>
            {
                return ModelID == data.Model;
            });
            if (temp != null)
            {
                return temp.CDTime;
            }
            HeroBattleEffectModel tempmodel = GetEffectModelByID(ModelID);
            if (tempmodel != null)
            {
                return tempmodel.CD;
            }

            return 0;
        }

        /// <summary>
        /// Stores the model's current CD under its ID, overwriting an existing entry rather than
        /// adding a duplicate.
        /// </summary>
        public void MemoryCD(int index)
        {
            //已经记录过技能cd了
            if (GetCDEffect(m_BattleEffects[index].ID) != null)
            {
                GetCDEffect(m_BattleEffects[index].ID).CDTime = m_BattleEffects[index].CD;
                return;
            }
            EffectCD cd = new EffectCD();
            cd.Model = m_BattleEffects[index].ID;
            cd.CDTime = m_BattleEffects[index].CD;

            m_EffectCDList.Add(cd);
        }

        void _AddBossEffectModel(HeroBattleEffectModel model)
        {
            if (model == null)
            {
                return;
            }

            if (m_BattleEffects.Length > 7)
            {
                m_BattleEffects[7] = model;
            }
        }

        void _RemoveBossEffectModel()
        {
            if (m_BattleEffects.Length > 7)
            {
                m_BattleEffects[7].Reset();
            }
        }

        /// <summary>
        /// Acts once: on the first true value the handler unsubscribes itself and hooks every bag
        /// slot. A false value skips ahead to _ItemChange, which does nothing while no bag is
        /// known. A null context returns before _ItemChange.
        /// </summary>
        void _OnBattleStartStateChanged(bool cur, bool last)
        {
            do
            {
                if (!cur)
                {
                    break;
                }
                LevelInfoManager.GetInstance().m_BattleStarted.RemoveListener(_OnBattleStartStateChanged);

                if (m_context == null)
                {
                    return;
                }
                mPack = BattlePlayerBagManager.GetInstance().GetPlayerBag(m_context.OwnerID, BattleBagType.BattleEquipBag); 
                if (mPack != null)
                {
                    for (int i = 0; i < mPack.MaxCount; i++)
                    {
                        if (mPack.getSlot(i) != null)
                        {
                            mPack.getSlot(i).AddSlotChangeListener(_ItemChange);
                        }
                    }
                }
            } while (false);
            // Runs once right away so the models match the bag's current contents without waiting
            // for a slot change. The slot index argument is not used.
            _ItemChange(0);
        }


        /// <summary>
        /// Works in two passes, first unbinding stale item effects and then rebinding from the bag.
        /// Example: a consumable in bag slot 2 runs out, so model 2 finds no slot with that item
        /// and a count above 0, and its CD is remembered and the model reset. Refilling slot 2
        /// later rebinds model 2, and GetCD returns the remembered, partly elapsed cooldown.
        /// </summary>
        void _ItemChange(int slotIndex)
        {
            if (mPack == null)
            {
                return;
            }

            // Indexes are collected first and reset afterwards, so the check loop sees every model
            // as it was.
            List<int> Nomedid = new List<int>();
            for (int i = 0; i < m_BattleEffects.Length; i++)
            {
                bool isEffect = false;
                // Only item-type effects are unbound here; boss and other effect types are left
                // alone.
                if (m_BattleEffects[i].EType != BATTLEEFFECTTYPE.Effect_Item)
                {
                    continue;
                }

                if (m_BattleEffects[i].Slot == null || m_BattleEffects[i].Slot.PropItem == null)
                {
                    Nomedid.Add(i);
                    continue;
                }

                for (int j = 0; j < mPack.MaxCount; j ++)
                {
                    Project.Assets.Scripts.GameLogic.PlayerBag.PlayerBagSlot slot=  mPack.getSlot(j);
                    if (slot == null)
                    {
                        continue;
                    }
                    if (slot.PropItem != null && slot.PropItem.ID == m_BattleEffects[i].Slot.PropItem.ID && slot.ItemCount > 0)
                    {
                        isEffect = true;
                    }
                }
                if (!isEffect)
                {
                     Nomedid.Add(i);
                     
                }
            }

            for (int i = 0; i < Nomedid.Count; i++)
            {
                MemoryCD(Nomedid[i]);
                m_BattleEffects[Nomedid[i]].Reset();
            }
            for (int i = 0; i < mPack.MaxCount; i++)
            {
                Project.Assets.Scripts.GameLogic.PlayerBag.PlayerBagSlot slot = mPack.getSlot(i);
                if (slot == null)
                {
                    continue;
                }
                if (slot.PropItem != null && slot.ItemCount > 0)
                {
                    // Only battle consumables, and battle equipment of subclass 6, become usable
                    // effects.
                    if (slot.PropItem.ClassType == PropClassType.BattleConsumable || (slot.PropItem.ClassType == PropClassType.BattleEquipment &&slot.PropItem.SubClass==6))
                    {
                        // The bag slot index is used directly as the effect index, so every such
                        // slot index must be below 13.
                        m_BattleEffects[slot.SlotIndex].Slot = slot;
                        m_BattleEffects[slot.SlotIndex].ID = slot.PropItem.AttrModifierSkill;
                        m_BattleEffects[slot.SlotIndex].EType = BATTLEEFFECTTYPE.Effect_Item;
                        m_BattleEffects[slot.SlotIndex].CD = GetCD(slot.PropItem.AttrModifierSkill);
                    }
                }
            }
        }
        
    } 
}
