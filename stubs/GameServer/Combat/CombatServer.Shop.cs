// Stand-in for the game's server: the battle shop of the combat server (battle gold, buy, sell, use).
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Combat
{
    /// <summary>A battle shop item (configs/BattleShopItem.xml, Combination.xml, Item.xml).</summary>
    public class ShopItem
    {
        public int Id;
        public int Buy;
        public int Sell;
        public int MaxStack = 1;
        /// <summary>The items it is built from (an owned one is taken back and its price taken off).</summary>
        public readonly List<int> Parts = new List<int>();
    }

    /// <summary>
    /// A player's hero's battle gold is the map's starting gold, its income (AutoMoney every
    /// AutoTime seconds, MapConfig.xml), for the player the combat was opened for the gold of what
    /// his side killed (CombatMatch.BattleMoney), less what the shop took and plus what it paid
    /// back. Every client is told each hero's gold by 50/85 attribute 2541; a bag slot changes by
    /// 50/31 UpdateBackPackItemRev.
    /// </summary>
    public partial class CombatServer
    {
        public const int ATTR_GOLD = 2541;          // EACTORDATA ACTORDATA2541, battle gold
        public const int UPDATE_SLOT = 1;           // UpdateBackPackItemRev update types
        public const int UPDATE_DROP = 2;

        public static readonly Dictionary<int, ShopItem> ShopItems = new Dictionary<int, ShopItem>();
        public static int InitialMoney;
        public static int MoneyTime;
        public static int MoneyAdd;

        /// <summary>Gold spent in the shop (less what it paid back) and the gold last told, by combat and hero.</summary>
        private readonly Dictionary<CombatMatch, Dictionary<int, int>> mSpent = new Dictionary<CombatMatch, Dictionary<int, int>>();
        private readonly Dictionary<CombatMatch, Dictionary<int, int>> mGoldSent = new Dictionary<CombatMatch, Dictionary<int, int>>();

        private void RegisterShop()
        {
            On(50, 81, "PvpBuyHeroProp", BuyItem);
            On(50, 105, "PvpSellHeroProp", SellItem);
            On(50, 104, "PvpUsePropSyn", UseItem);
            On(50, 23, "ProposeCapitulate", Propose);
            On(50, 24, "CapitulateChoice", Choice);
        }

        /// <summary>Reads the shop's items and the map's gold from the client's data (once).</summary>
        public static void LoadShop()
        {
            CombatData.Load();
            if (ShopItems.Count > 0 || CombatData.Root == null) return;
            string configs = Path.Combine(CombatData.Root, "configs");
            foreach (XElement r in XDocument.Load(Path.Combine(configs, "BattleShopItem.xml")).Root.Elements("RECORD"))
            {
                ShopItem item = new ShopItem { Id = Int(r, "ID"), Buy = Int(r, "BattleMoneyBuy"), Sell = Int(r, "BattleMoneySell") };
                ShopItems[item.Id] = item;
            }
            foreach (XElement r in XDocument.Load(Path.Combine(configs, "Combination.xml")).Root.Elements("RECORD"))
            {
                ShopItem item;
                if (!ShopItems.TryGetValue(Int(r, "ID"), out item)) continue;
                for (int i = 1; r.Attribute("Com" + i) != null; i++) item.Parts.Add(Int(r, "Com" + i));
            }
            foreach (XElement r in XDocument.Load(Path.Combine(configs, "Item.xml")).Root.Elements("RECORD"))
            {
                ShopItem item;
                if (ShopItems.TryGetValue(Int(r, "ID"), out item)) item.MaxStack = System.Math.Max(1, Int(r, "MaxStack"));
            }
            XElement map = XDocument.Load(Path.Combine(configs, "MapConfig.xml")).Root.Element("RECORD");
            InitialMoney = Int(map, "InitialMoney");
            MoneyTime = Int(map, "AutoTime");
            MoneyAdd = Int(map, "AutoMoney");
        }

        private static int Int(XElement e, string name)
        {
            int v;
            return int.TryParse((string)e.Attribute(name), out v) ? v : 0;
        }

        /// <summary>The players' heroes: the hero of the player the combat was opened for, then each mate's.</summary>
        private static List<CombatActor> PlayerHeroes(CombatMatch m)
        {
            return m.Actors.GetRange(0, System.Math.Min(m.Actors.Count, 1 + m.Mates.Count));
        }

        /// <summary>The hero of the player on the connection.</summary>
        private static CombatActor HeroOf(CombatMatch m, Connection c)
        {
            CombatMate mate = MateOf(m, c);
            int i = mate == null ? 0 : 1 + m.Mates.IndexOf(mate);
            return i < m.Actors.Count ? m.Actors[i] : null;
        }

        /// <summary>A hero's gold now.</summary>
        public int Gold(CombatMatch m, int heroId)
        {
            int spent;
            mSpent[m].TryGetValue(heroId, out spent);
            int income = MoneyTime > 0 ? (World.Now() - m.StartTime) / MoneyTime * MoneyAdd : 0;
            return InitialMoney + income + (m.Actor(heroId) != null ? m.Actor(heroId).Money : 0) - spent;
        }

        /// <summary>At the battle's start: the surrender opens; the starting gold, then the gold again whenever it changed.</summary>
        public void StartGold(CombatMatch m)
        {
            StartCapitulate(m);
            mRuns.Remove(m);
            LoadShop();
            mSpent[m] = new Dictionary<int, int>();
            mGoldSent[m] = new Dictionary<int, int>();
            GoldTick(m);
        }

        private string GoldTick(CombatMatch m)
        {
            if (m.State != CombatMatch.Phase.Fighting || !AnyPlayer(m))
            {
                mSpent.Remove(m);
                mGoldSent.Remove(m);
                mVotes.Remove(m);
                mCapitulateAfter.Remove(m);
                mRuns.Remove(m);
                return null;
            }
            SendGold(m);
            Scheduler.After(System.Math.Max(1, MoneyTime), Name, () => GoldTick(m));
            return null;
        }

        private void SendGold(CombatMatch m)
        {
            foreach (CombatActor hero in PlayerHeroes(m))
            {
                int gold = Gold(m, hero.ActorId);
                int sent;
                if (mGoldSent[m].TryGetValue(hero.ActorId, out sent) && sent == gold) continue;
                mGoldSent[m][hero.ActorId] = gold;
                ToAll(m, 85, new PacketWriter().Int(hero.ActorId).Int(ATTR_GOLD).Int(gold));
            }
        }

        private void Spend(CombatMatch m, int heroId, int gold)
        {
            int spent;
            mSpent[m].TryGetValue(heroId, out spent);
            mSpent[m][heroId] = spent + gold;
        }

        /// <summary>
        /// The price of an item for a bag (BattleShopManager._GetItemSellPrice): its price less the
        /// price of each part the bag holds (each owned item counted once; a part not owned is
        /// looked into for its own parts). The slots of the owned parts go to recycle.
        /// </summary>
        public static int Price(ShopItem item, Dictionary<int, int[]> bag, List<int> recycle)
        {
            return item.Buy - PartsOwned(item, bag, recycle);
        }

        private static int PartsOwned(ShopItem item, Dictionary<int, int[]> bag, List<int> recycle)
        {
            int owned = 0;
            foreach (int part in item.Parts)
            {
                ShopItem p;
                if (!ShopItems.TryGetValue(part, out p)) continue;
                int slot = -1;
                foreach (KeyValuePair<int, int[]> s in bag)
                {
                    if (s.Value[1] == part && !recycle.Contains(s.Key)) { slot = s.Key; break; }
                }
                if (slot >= 0)
                {
                    recycle.Add(slot);
                    owned += p.Buy;
                }
                else
                {
                    owned += PartsOwned(p, bag, recycle);
                }
            }
            return owned;
        }

        /// <summary>
        /// The slot a bought item goes to: a slot of the same item with room in its stack, else
        /// the first free slot once the parts are taken back; -1 when the bag is full.
        /// </summary>
        public static int SlotFor(ShopItem item, Dictionary<int, int[]> bag, List<int> recycle)
        {
            foreach (KeyValuePair<int, int[]> s in bag)
            {
                if (s.Value[1] == item.Id && s.Value[2] < item.MaxStack) return s.Key;
            }
            for (int slot = 0; slot < BAG_SLOTS; slot++)
            {
                if (!bag.ContainsKey(slot) || recycle.Contains(slot)) return slot;
            }
            return -1;
        }

        /// <summary>50/31 UpdateBackPackItemRev: the slot as the bag now holds it.</summary>
        private static void SendSlot(CombatMatch m, int packType, int packId, int slot, Dictionary<int, int[]> bag)
        {
            int[] s;
            bool full = bag.TryGetValue(slot, out s);
            ToAll(m, 31, new PacketWriter().Int(packType).Int(packId).Int(full ? UPDATE_SLOT : UPDATE_DROP).Int(slot)
                .Int(full ? s[1] : 0).Int(full ? s[2] : 0).Int(full ? s[0] : 0).Short(0));
        }

        /// <summary>50/81 PvpBuyHeroPropSend: pack type, pack (actor) id, item, money type.</summary>
        private string BuyItem(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int packType = r.Int();
            int packId = r.Int();
            int model = r.Int();
            r.Int();
            LoadShop();
            ShopItem item;
            if (!ShopItems.TryGetValue(model, out item))
            {
                c.Send(50, 81, new PacketWriter().Int(Game.GameServer.ERR_NOT_FOUND));
                return "refused: item " + model + " is not sold here";
            }
            Dictionary<int, int[]> bag = BagOf(m, packId);
            List<int> recycle = new List<int>();
            int price = Price(item, bag, recycle);
            int gold = Gold(m, packId);
            if (price > gold)
            {
                c.Send(50, 81, new PacketWriter().Int(Game.GameServer.ERR_NO_MONEY));
                return "refused: item " + model + " costs " + price + ", the hero has " + gold;
            }
            int slot = SlotFor(item, bag, recycle);
            if (slot < 0)
            {
                c.Send(50, 81, new PacketWriter().Int(Game.GameServer.ERR_LIMIT));
                return "refused: bag of actor " + packId + " is full";
            }
            foreach (int s in recycle)
            {
                bag.Remove(s);
            }
            int[] held;
            if (bag.TryGetValue(slot, out held) && held[1] == model)
            {
                held[2]++;
            }
            else
            {
                held = new[] { mNextItemInstance++, model, 1 };
                bag[slot] = held;
            }
            Spend(m, packId, price);
            c.Send(50, 81, new PacketWriter().Int(0).Int(packType).Int(packId).Int(slot).Int(held[0]).Int(model).Int(held[2]));
            foreach (int s in recycle)
            {
                if (s != slot) SendSlot(m, packType, packId, s, bag);
            }
            SendSlot(m, packType, packId, slot, bag);
            SendGold(m);
            return "actor " + packId + " bought item " + model + " for " + price + " gold into slot " + slot
                + (recycle.Count > 0 ? " (parts taken from slots " + string.Join(",", recycle) + ")" : string.Empty) + ", gold " + Gold(m, packId);
        }

        /// <summary>50/105 PvpSellHeroPropSend: pack type, pack id, slot; the slot's items are paid back at their sell price.</summary>
        private string SellItem(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int packType = r.Int();
            int packId = r.Int();
            int index = r.Int();
            LoadShop();
            Dictionary<int, int[]> bag = BagOf(m, packId);
            int[] held;
            if (!bag.TryGetValue(index, out held))
            {
                c.Send(50, 105, new PacketWriter().Int(Game.GameServer.ERR_NOT_FOUND));
                return "refused: slot " + index + " is empty";
            }
            ShopItem item;
            int back = ShopItems.TryGetValue(held[1], out item) ? item.Sell * held[2] : 0;
            bag.Remove(index);
            Spend(m, packId, -back);
            c.Send(50, 105, new PacketWriter().Int(0).Int(packType).Int(packId).Int(index));
            SendSlot(m, packType, packId, index, bag);
            SendGold(m);
            return "actor " + packId + " sold item " + held[1] + " from slot " + index + " for " + back + " gold, gold " + Gold(m, packId);
        }

        /// <summary>
        /// 50/104 PvpUsePropSynSend: pack type, actor, slot, target point (x, z in hundredths).
        /// The client runs the item's use skill on the answer; a used item leaves one from its stack.
        /// </summary>
        private string UseItem(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int packType = r.Int();
            int packId = r.Int();
            int index = r.Byte();
            Dictionary<int, int[]> bag = BagOf(m, packId);
            int[] held;
            if (!bag.TryGetValue(index, out held)) return "refused: slot " + index + " is empty";
            ToAll(m, 104, new PacketWriter().Int(packType).Int(packId).Byte(index).Int(packId));
            if (--held[2] <= 0) bag.Remove(index);
            SendSlot(m, packType, packId, index, bag);
            return "actor " + packId + " used item " + held[1] + " of slot " + index + ", " + held[2] + " left";
        }
    }
}
