/*
 * Keeps a character's state 3009 in step with whether it stands close enough to its team camp or a
 * shop point. Init picks the largest allowed distance from a per-map-mode combat parameter.
 * Setting Context looks up the team statistics and turns the state on. Update then measures the
 * distance and turns the state off or on as the character moves. In the PHQC modes, Update also
 * requests an item use whenever the first slot of the battle consume bag holds an item. Instances
 * come from and return to the TPoolClass pool through AutoCreate and Dispose.
 */
using System.IO;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic;
using xGameData.Charactor;
using selneRo;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using xGameData.SkillEffect;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ShopStateController
{
	public class ShopStateController : TPoolClass<ShopStateController>, IClear, IDisposable2, IController<DynamicCharactor>
	{
		public ShopStateController()
		{
		}

		public void Save(BinaryWriter bw)
		{
		}

		public bool Load(BinaryReader br)
		{
			return true;
		}

		/// <summary>
		/// Takes an instance from the pool. Pass bInit true to load the map-mode distance at once;
		/// otherwise maxShopDistance keeps the 500 default or whatever an earlier Init left in it.
		/// </summary>
		public static ShopStateController AutoCreate(bool bInit)
		{
			ShopStateController shopStateController = TPoolClass<ShopStateController>.AutoCreate();
			if (bInit)
			{
				shopStateController.Init();
			}
			return shopStateController;
		}

		public void Init()
		{
			// Each parameter is stored in thousandths, so a value of 8000 gives a distance of 8. A
			// missing or non-positive value leaves maxShopDistance unchanged.
			int shopDistanceParam;
			switch (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode)
			{
				case CombatMapMode.PRO_MIN3V3:
				{
					if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_PROSHOP_DISTANCE3V3, out shopDistanceParam) && shopDistanceParam > 0)
					{
						this.maxShopDistance = (float)shopDistanceParam / 1000f;
						return;
					}
					return;
				}
				case CombatMapMode.NORMAL_5V5:
				{
					if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_SHOP_DISTANCE5V5, out shopDistanceParam) && shopDistanceParam > 0)
					{
						this.maxShopDistance = (float)shopDistanceParam / 1000f;
						return;
					}
					return;
				}
				case CombatMapMode.PRO_5V5:
				{
					if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_PROSHOP_DISTANCE5V5, out shopDistanceParam) && shopDistanceParam > 0)
					{
						this.maxShopDistance = (float)shopDistanceParam / 1000f;
						return;
					}
					return;
				}
				case CombatMapMode.PHQC_DLD5V5:
				{
					if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_DLDSHOP_DISTANCE5V5, out shopDistanceParam) && shopDistanceParam > 0)
					{
						this.maxShopDistance = (float)shopDistanceParam / 1000f;
						return;
					}
					return;
				}
				case CombatMapMode.PHQC_MIN3V3:
				{
					if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_RELAXSHOP_DISTANCE5V5, out shopDistanceParam) && shopDistanceParam > 0)
					{
						this.maxShopDistance = (float)shopDistanceParam / 1000f;
						return;
					}
					return;
				}
				default:
				{
					// For modes without their own case, SMALL_LIFEDEATH keeps the current
					// distance, SMALL reads the 3v3 parameter and every other mode reads the
					// generic one.
					if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.SMALL_LIFEDEATH)
					{
						return;
					}
					if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.SMALL)
					{
						if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_SHOP_DISTANCE3V3, out shopDistanceParam) && shopDistanceParam > 0)
						{
							this.maxShopDistance = (float)shopDistanceParam / 1000f;
						}
						return;
					}
					if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_SHOP_DISTANCE, out shopDistanceParam) && shopDistanceParam > 0)
					{
						this.maxShopDistance = (float)shopDistanceParam / 1000f;
						return;
					}
					break;
				}
			}
		}


		public DynamicCharactor Context
		{
			get
			{
				return this.m_context;
			}
			set
			{
				// The team statistics fetched here give Update the camp location; if the lookup
				// fails, teamStatics stays null and Update exits early. curShopState becomes true
				// only if SetState accepts the change, so a refused call leaves the decision to
				// Update.
				this.m_context = value;
				if (this.m_context != null)
				{
					TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(this.Context.TeamID, out this.teamStatics);
					if (this.Context.SetState(3009, true))
					{
						this.curShopState = true;
					}
				}
			}
		}

		public int Update(float fElpaseTime)
		{
			if (this.Context == null)
			{
				return 0;
			}
			// In the two PHQC modes the first pass only looks up slot 0 of the consume bag, and
			// keeps retrying while the bag is missing. Each later Update requests an item use for
			// as long as that slot holds an item.
			if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.PHQC_MIN3V3 || TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.PHQC_DLD5V5)
			{
				if (this.mBagSlot == null)
				{
					PlayerBag.PlayerBag playerBag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(this.Context.InstanceID, BattleBagType.BattleComsumeBag);
					if (playerBag != null)
					{
						this.mBagSlot = playerBag.getSlot(0);
					}
				}
				else if (this.mBagSlot.PropItem != null && this.mBagSlot.ItemCount > 0)
				{
					TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestUseItem(this.Context, 1, 0, 0, 0);
				}
			}
			// A dead character is put into the state regardless of distance, and no distance check
			// runs.
			if (!this.Context.Alive.Value)
			{
				if (!this.curShopState && this.Context.SetState(3009, true))
				{
					this.curShopState = true;
				}
				return 0;
			}
			if (this.teamStatics == null)
			{
				return 0;
			}
			// m_sfDist is static and shared by every instance, so it only holds a meaningful value
			// within this call. It starts at the distance to the team camp and drops to the
			// nearest shop point if one is closer.
			ShopStateController.m_sfDist = Vector3.Distance(this.Context.transform.position, this.teamStatics.m_campLoc);
			for (int i = 0; i < TSingleton<LevelInfoManager>.GetInstance().ShopPointList.Count; i++)
			{
				float pointDistance = Vector3.Distance(this.Context.transform.position, TSingleton<LevelInfoManager>.GetInstance().ShopPointList[i]);
				if (pointDistance < ShopStateController.m_sfDist)
				{
					ShopStateController.m_sfDist = pointDistance;
				}
			}
			// With the 500 default the clamped distance never exceeds the limit, so only a
			// configured distance below 300 can switch the state off.
			ShopStateController.m_sfDist = Mathf.Min(300f, ShopStateController.m_sfDist);
			// curShopState follows only successful SetState calls, so a refused switch is tried
			// again on the next Update. In PHQC_DLD5V5, distance never turns the state on; only
			// death or a new Context does.
			if (this.curShopState)
			{
				if (ShopStateController.m_sfDist > this.maxShopDistance && this.Context.SetState(3009, false))
				{
					this.curShopState = false;
				}
			}
			else if ((ShopStateController.m_sfDist <= this.maxShopDistance && TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.PHQC_DLD5V5) && this.Context.SetState(3009, true))
			{
				this.curShopState = true;
			}
			return 0;
		}

		public int FixedUpdate(float fElpaseTime)
		{
			return 0;
		}

		public bool Enable { get; set; }

		public void onCVisible(bool bCVisible)
		{
		}

		/// <summary>
		/// Clears the per-character data but not maxShopDistance, which keeps its last value.
		/// </summary>
		public void Reset()
		{
			this.curShopState = false;
			this.teamStatics = null;
			this.mBagSlot = null;
		}

		public void Dispose(bool bShouldRecycle)
		{
			// Dropping Context does not undo state 3009 on the character; it only releases the
			// reference before Reset and recycling.
			this.Context = null;
			this.Reset();
			if (bShouldRecycle)
			{
				TPoolClass<ShopStateController>.Recycle(this);
			}
		}

		public void Clear()
		{
		}

		private DynamicCharactor m_context;

		private TeamStatics teamStatics;

		private bool curShopState;

		/// <summary>
		/// The distance used when Init finds no usable parameter, in the same units as
		/// Vector3.Distance.
		/// </summary>
		private float maxShopDistance = 500f;

		private PlayerBagSlot mBagSlot;

		private static float m_sfDist;
	}
}
