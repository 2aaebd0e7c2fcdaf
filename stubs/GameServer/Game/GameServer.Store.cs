// Stand-in for the game's server: the shop, the bag, boxes, charge (billing unpaid), week-free heroes and stamina.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        /// <summary>A row of the charge list as ChargeConfigDataRev reads it.</summary>
        private class ChargeRow
        {
            public int Id;
            public string Product;
            public int ChargeType;  // 1 diamonds, 2 power card, 3 double award card, 24 win double card
            public int PriceType;   // 1 real money, 2 diamonds, 3 gold
            public int Price;       // real money in hundredths (ChargeItem_UI shows RmbPrice / 100), else diamonds or gold
            public int Credit;
            public int AddCredit;
            public int Days;
        }

        private static readonly ChargeRow[] ChargeRows =
        {
            new ChargeRow { Id = 1, Product = "selnero.diamond.60", ChargeType = 1, PriceType = 1, Price = 600, Credit = 60 },
            new ChargeRow { Id = 2, Product = "selnero.diamond.300", ChargeType = 1, PriceType = 1, Price = 3000, Credit = 300, AddCredit = 30 },
            new ChargeRow { Id = 3, Product = "selnero.powercard", ChargeType = 2, PriceType = 1, Price = 3000, Days = 30 },
            new ChargeRow { Id = 4, Product = "selnero.doubleaward", ChargeType = 3, PriceType = 2, Price = 50, Days = 7 },
            new ChargeRow { Id = 5, Product = "selnero.windouble", ChargeType = 24, PriceType = 3, Price = 2000 },
        };

        public const int POWER_MAX = 100;
        public const int POWER_PRICE = 10;  // diamonds for 20 stamina
        public const int BATTLE_POWER = 20; // stamina a battle's whole reward costs

        private void RegisterStore()
        {
            On(1, 79, "StoreConfig", StoreConfig);
            On(1, 41, "BuyItemFromStore", (c, r) => Buy(c, r.Int(), r.Int(), r.Int(), 41));
            On(1, 168, "ReqRecommendStore", RecommendStore);
            On(1, 53, "OpenBox", OpenBox);
            On(1, 46, "SellItemInDepot", SellItems);
            On(1, 42, "RequestPlayerDepot", PlayerDepot);
            On(1, 44, "HeroEquipProp", (c, r) => { r.Int(); r.Int(); r.Int(); SendError(c, ERR_NOT_FOUND); return "refused: no hero equipment in this version"; });
            On(1, 47, "StrengthenProp", (c, r) => Answer(c, 47, new PacketWriter().Int(ERR_NOT_FOUND), "refused: nothing to strengthen"));
            On(1, 48, "WashProp", WashProp);
            On(1, 49, "RequestLevelUpStoreHero", LevelUpStoreHero);
            On(1, 70, "UserCharge", UserCharge);
            On(1, 76, "ChargeByMoney", ChargeByMoney);
            On(1, 77, "ChargeConfigData", ChargeConfig);
            On(1, 123, "YYBLoginUserInfo", (c, r) => "channel pay login taken (billing answers unpaid)");
            On(1, 125, "YYBPrePurchaseProduct", (c, r) => { int id = r.Int(); SendError(c, ERR_UNPAID); return "refused: product " + id + " is not paid (no billing here)"; });
            On(1, 124, "YYBPaySuc", (c, r) => { string order = r.BString(); SendError(c, ERR_UNPAID); return "refused: order '" + order + "' is not paid"; });
            On(1, 75, "RequestWeekFree", WeekFree);
            On(1, 67, "ReqUserPower", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; c.Send(1, 67, new PacketWriter().Int(p.Power).Int(0)); return "stamina " + p.Power; });
            On(1, 68, "ReqBuyPower", BuyPower);
            On(1, 212, "ReqAgreeRelief", (c, r) => "relief sign " + r.Int() + " noted");
            On(1, 85, "BuyTianTiTicket", BuyLadderTicket);
            On(1, 87, "RenewCharCredit", (c, r) => Answer(c, 87, new PacketWriter().Int(0), "credit renewed"));
            On(1, 83, "ReqBindAccountAward", (c, r) => { SendError(c, ERR_STATE); return "refused: account is not bound to a platform"; });
            On(1, 142, "GainLuckyPackage", LuckyPackage);
            On(1, 150, "ReqChipStore", (c, r) => { r.Int(); c.Send(1, 150, new PacketWriter().Short(0)); return "no chip exchange rows"; });
            On(1, 151, "ReqChipExchange", (c, r) => { r.Int(); r.Int(); return Answer(c, 151, new PacketWriter().Int(ERR_NOT_FOUND), "refused: no chip exchange rows"); });
            On(1, 153, "ReqEmployerStore", (c, r) => { r.Int(); c.Send(1, 153, new PacketWriter().Short(0)); return "no employer shop rows"; });
            On(1, 154, "ReqEmployerStoreBuy", (c, r) => { r.Int(); r.Int(); r.Int(); return Answer(c, 154, new PacketWriter().Int(ERR_NOT_FOUND), "refused: no employer shop rows"); });
        }

        private static string Answer(Connection c, int sub, PacketWriter w, string done)
        {
            c.Send(1, sub, w);
            return done;
        }

        private string StoreConfig(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter();
            w.Short(W.Store.Count);
            foreach (StoreRow s in W.Store)
            {
                w.Int(s.Id).Int(s.ItemId).Byte(1).Int(0).Byte(s.Belonging).Int(s.Id).Byte(0);
                w.Int(s.PriceType1).Int(s.Price1).Int(s.PriceType2).Int(s.Price2);
                w.Int(10000).Short(1);
                w.Int(0).Int(0).Int(0).Int(0);
                w.Int(0).Int(0);
                w.Int(s.MaxBuy > 0 ? 1 : 0).Int(s.MaxBuy).Int(s.MaxBuy).Int(0);
                w.BString(string.Empty).BString(s.Name);
            }
            c.Send(1, 79, w);
            return W.Store.Count + " shop rows";
        }

        private string RecommendStore(Connection c, PacketReader r)
        {
            PacketWriter w = new PacketWriter();
            w.Short(2);
            w.Int(101).Int(1).Int(1).BString(string.Empty).BString(string.Empty);
            w.Int(201).Int(3).Int(2).BString(string.Empty).BString(string.Empty);
            c.Send(1, 168, w);
            return "2 recommended rows";
        }

        /// <summary>
        /// Buys count of a shop row with the given currency (a UserData.USERDATETYPE): checks the
        /// price, the balance and the limit, takes the money, hands over the goods, and answers
        /// with BuyItemFromStoreRev on the same main/sub (1/41, or 50/77 in battle).
        /// </summary>
        public string Buy(Connection c, int storeId, int count, int priceType, int sub)
        {
            Player p = c.Service == this ? P(c) : W.GetPlayer(((CombatMatch)c.Tag).CharId);
            if (p == null) return "refused: no character";
            int cmd = c.Service == this ? 1 : 50;
            StoreRow row = W.Store.Find(s => s.Id == storeId);
            int result = 0;
            int price = 0;
            string why = null;
            if (row == null || count <= 0)
            {
                result = ERR_NOT_FOUND;
                why = "no shop row " + storeId;
            }
            else
            {
                if (priceType == row.PriceType1) price = row.Price1;
                else if (priceType == row.PriceType2 && row.Price2 > 0) price = row.Price2;
                else
                {
                    result = ERR_NOT_FOUND;
                    why = "row " + storeId + " is not sold for currency " + priceType;
                }
            }
            int bought = 0;
            if (result == 0)
            {
                p.StoreBought.TryGetValue(storeId, out bought);
                long total = (long)price * count;
                if (row.MaxBuy > 0 && bought + count > row.MaxBuy)
                {
                    result = ERR_LIMIT;
                    why = "limit of " + row.MaxBuy + " reached";
                }
                else if ((row.Belonging == 1 && p.FindHero(row.ItemId) != null && p.FindHero(row.ItemId).TryoutEnd == 0) || (row.Belonging == 5 && p.HasSkin(row.ItemId)))
                {
                    result = ERR_OWNED;
                    why = "item " + row.ItemId + " already owned";
                }
                else if (Balance(p, priceType) < total)
                {
                    result = ERR_NO_MONEY;
                    why = "has " + Balance(p, priceType) + ", needs " + total;
                }
            }
            if (result != 0)
            {
                c.Send(cmd, sub, new PacketWriter().Int(result).Int(storeId));
                return "refused: " + why;
            }
            Pay(p, priceType, price * count);
            p.StoreBought[storeId] = bought + count;
            Deliver(p, row.Belonging, row.ItemId, count);
            c.Send(cmd, sub, new PacketWriter().Int(0).Int(storeId).Int(count));
            AdvanceMission(p, 1003);
            p.ShopBuyTimes.Add(World.Now());
            if (row.Belonging == 1)
            {
                Broadcast(p.Name + " recruited hero " + row.ItemId + "!");
            }
            return string.Format("{0} x{1} ({2}) for {3} {4}; gold {5}, diamonds {6}", row.Name, count, row.ItemId, price * count,
                priceType == Catalogue.GOLD ? "gold" : "diamonds", p.Gold, p.Credit);
        }

        public static int Balance(Player p, int priceType)
        {
            switch (priceType)
            {
                case Catalogue.GOLD: return p.Gold;
                case Catalogue.CREDIT: return p.Credit;
                case Catalogue.GOD_MONEY: return p.GodMoney;
                default: return 0;
            }
        }

        /// <summary>Takes the money and tells the client its new balance.</summary>
        public static void Pay(Player p, int priceType, int amount)
        {
            switch (priceType)
            {
                case Catalogue.GOLD: p.Gold -= amount; break;
                case Catalogue.CREDIT: p.Credit -= amount; break;
                case Catalogue.GOD_MONEY: p.GodMoney -= amount; break;
            }
            SendProperty(p, priceType, Balance(p, priceType));
        }

        /// <summary>Gives goods of a shop belonging type (1 hero, 5 skin, else a prop) and tells the client.</summary>
        public static void Deliver(Player p, int belonging, int itemId, int count)
        {
            World w = World.Instance;
            if (belonging == 1)
            {
                OwnedHero h = w.GiveHero(p, itemId);
                SendHero(p, h, 1);
                if (p.Online)
                {
                    p.Game.Send(1, 56, new PacketWriter().Short(1).Int(Catalogue.DefaultSkin(itemId)).Int(0));
                }
            }
            else if (belonging == 5)
            {
                if (!p.HasSkin(itemId))
                {
                    p.Skins.Add(new OwnedSkin { SkinId = itemId, CreateTime = World.Now() });
                }
                if (p.Online)
                {
                    p.Game.Send(1, 56, new PacketWriter().Short(1).Int(itemId).Int(0));
                }
            }
            else
            {
                DepotItem i = w.GiveItem(p, itemId, count);
                SendDepotItem(p, i, i.Count == count ? 1 : 2);
            }
        }

        /// <summary>1/43 UpdateUserHeroRev (type 1 add, 2 update, 3 delete).</summary>
        public static void SendHero(Player p, OwnedHero h, int type)
        {
            if (!p.Online) return;
            PacketWriter w = new PacketWriter();
            w.Int(type).Int(h.InstanceId).Int(h.HeroId).Int(0).Byte(h.StoreLevel).Int(h.UseTimes).Int(0).Int(h.TryoutEnd);
            w.Short(h.Talents.Count);
            foreach (int t in h.Talents)
            {
                w.Int(t);
            }
            p.Game.Send(1, 43, w);
        }

        private string OpenBox(Connection c, PacketReader r)
        {
            int instance = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            DepotItem box = p.FindInstance(instance);
            if (box == null || box.ItemId != Catalogue.ItemGoldBox || box.Count <= 0)
            {
                c.Send(1, 53, new PacketWriter().Int(ERR_NOT_FOUND));
                return "refused: no box with instance " + instance;
            }
            TakeItem(p, box, 1);
            p.Gold += Catalogue.GoldBoxGold;
            SendGold(p);
            c.Send(1, 53, new PacketWriter().Int(0).Byte(1).Int(Catalogue.GOLD).Int(Catalogue.GoldBoxGold));
            return "box opened: " + Catalogue.GoldBoxGold + " gold, gold now " + p.Gold;
        }

        /// <summary>Takes count of an item from the bag and tells the client.</summary>
        public static void TakeItem(Player p, DepotItem i, int count)
        {
            i.Count -= count;
            if (i.Count <= 0)
            {
                p.Items.Remove(i);
                SendDepotItem(p, i, 3);
            }
            else
            {
                SendDepotItem(p, i, 2);
            }
        }

        private string SellItems(Connection c, PacketReader r)
        {
            int n = r.Int();
            List<int> instances = new List<int>();
            for (int i = 0; i < n; i++)
            {
                instances.Add(r.Int());
            }
            Player p = P(c);
            if (p == null) return "refused: no character";
            int gold = 0;
            int sold = 0;
            foreach (int instance in instances)
            {
                DepotItem item = p.FindInstance(instance);
                if (item == null) continue;
                StoreRow row = W.Store.Find(s => s.ItemId == item.ItemId && s.PriceType1 == Catalogue.GOLD);
                int each = row != null ? row.Price1 / 2 : 10;
                gold += each * item.Count;
                sold += item.Count;
                TakeItem(p, item, item.Count);
            }
            if (sold == 0)
            {
                c.Send(1, 46, new PacketWriter().Int(ERR_NOT_FOUND));
                return "refused: nothing to sell";
            }
            p.Gold += gold;
            SendGold(p);
            c.Send(1, 46, new PacketWriter().Int(0).Int(gold));
            return sold + " items sold for " + gold + " gold";
        }

        private string PlayerDepot(Connection c, PacketReader r)
        {
            int backType = r.Byte();
            int heroInstance = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (backType == 3)
            {
                foreach (DepotItem i in p.Items)
                {
                    SendDepotItem(p, i, 1);
                }
                return p.Items.Count + " bag items";
            }
            return "hero " + heroInstance + " carries no equipment";
        }

        private string WashProp(Connection c, PacketReader r)
        {
            r.Int();
            int op = r.Int();
            c.Send(1, 48, new PacketWriter().Int(op).Int(ERR_NOT_FOUND));
            return "refused: no equipment to wash";
        }

        private string LevelUpStoreHero(Connection c, PacketReader r)
        {
            int moneyType = r.Byte();
            int heroId = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            OwnedHero h = p.FindHero(heroId);
            int priceType = moneyType == 2 ? Catalogue.CREDIT : Catalogue.GOLD;
            int price = (h == null ? 0 : h.StoreLevel + 1) * (priceType == Catalogue.GOLD ? 1000 : 10);
            int result = 0;
            if (h == null) result = ERR_NOT_FOUND;
            else if (h.StoreLevel >= 5) result = ERR_LIMIT;
            else if (Balance(p, priceType) < price) result = ERR_NO_MONEY;
            if (result != 0)
            {
                c.Send(1, 49, new PacketWriter().Int(result).Int(heroId).Byte(h == null ? 0 : h.StoreLevel));
                return "refused: hero " + heroId + " cannot level up (" + result + ")";
            }
            Pay(p, priceType, price);
            h.StoreLevel++;
            c.Send(1, 49, new PacketWriter().Int(0).Int(heroId).Byte(h.StoreLevel));
            return "hero " + heroId + " to store level " + h.StoreLevel + " for " + price;
        }

        private string ChargeConfig(Connection c, PacketReader r)
        {
            PacketWriter w = new PacketWriter();
            w.Short(ChargeRows.Length);
            int sort = 1;
            foreach (ChargeRow row in ChargeRows)
            {
                w.Int(row.Id).BString(row.Product).Int(0).Int(0).Int(0).Short(sort++).Short(row.ChargeType).Short(row.PriceType);
                w.Int(0);
                w.Int(row.PriceType == 1 ? row.Price : 0).Int(row.PriceType == 2 ? row.Price : 0).Int(row.PriceType == 3 ? row.Price : 0);
                w.Int(row.Credit).Int(row.AddCredit).Int(row.Days * 86400).Byte(0).Int(0).Int(0);
            }
            c.Send(1, 77, w);
            return ChargeRows.Length + " charge rows";
        }

        private static ChargeRow FindCharge(int id)
        {
            foreach (ChargeRow row in ChargeRows)
            {
                if (row.Id == id) return row;
            }
            return null;
        }

        /// <summary>Real-money charge: there is no billing here, so it answers unpaid and grants nothing.</summary>
        private string UserCharge(Connection c, PacketReader r)
        {
            int id = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            ChargeRow row = FindCharge(id);
            PacketWriter w = new PacketWriter();
            w.Short(1).BString(string.Empty).Int(id).Int(ERR_UNPAID).Int(0).Int(0).Int(0).Int(0).BString(string.Empty);
            c.Send(1, 70, w);
            return "unpaid: charge row " + id + (row != null ? " (" + row.Product + ")" : string.Empty) + " has no payment, nothing granted";
        }

        /// <summary>
        /// ChargeByMoney: a row priced in diamonds or gold is bought from the player's balance;
        /// a real-money row (a month card, diamonds) answers unpaid.
        /// </summary>
        private string ChargeByMoney(Connection c, PacketReader r)
        {
            int id = r.Int();
            int priceType = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            ChargeRow row = FindCharge(id);
            int result = 0;
            string why = null;
            int currency = 0;
            if (row == null)
            {
                result = ERR_NOT_FOUND;
                why = "no charge row " + id;
            }
            else if (row.PriceType == 1 || priceType == 1)
            {
                result = ERR_UNPAID;
                why = "unpaid: " + row.Product + " costs real money and there is no billing";
            }
            else
            {
                currency = row.PriceType == 2 ? Catalogue.CREDIT : Catalogue.GOLD;
                if (Balance(p, currency) < row.Price)
                {
                    result = ERR_NO_MONEY;
                    why = "has " + Balance(p, currency) + ", needs " + row.Price;
                }
            }
            if (result != 0)
            {
                c.Send(1, 76, new PacketWriter().Int(result));
                return "refused: " + why;
            }
            Pay(p, currency, row.Price);
            string got;
            if (row.ChargeType == 24)
            {
                DepotItem i = W.GiveItem(p, Catalogue.ItemDoubleCard, 1);
                SendDepotItem(p, i, i.Count == 1 ? 1 : 2);
                got = "a win double card";
            }
            else
            {
                int now = World.Now();
                p.CombatAwardEnd = System.Math.Max(p.CombatAwardEnd, now) + row.Days * 86400;
                c.Send(1, 72, new PacketWriter().Short(row.ChargeType == 2 ? 1 : 2).Int(p.CombatAwardEnd));
                got = row.Days + " days of double award";
            }
            int n;
            p.ChargeBought.TryGetValue(id, out n);
            p.ChargeBought[id] = ++n;
            c.Send(1, 71, new PacketWriter().Int(id).Int(n));
            c.Send(1, 76, new PacketWriter().Int(0));
            return row.Product + " bought for " + row.Price + (currency == Catalogue.GOLD ? " gold" : " diamonds") + ": " + got;
        }

        private string WeekFree(Connection c, PacketReader r)
        {
            // RequestWeekFreeRev: the end of the free week (unix seconds, next Monday 0:00 UTC), then the heroes.
            System.DateTime today = System.DateTime.UtcNow.Date;
            System.DateTime monday = today.AddDays(((int)System.DayOfWeek.Monday - (int)today.DayOfWeek + 7) % 7 == 0 ? 7 : ((int)System.DayOfWeek.Monday - (int)today.DayOfWeek + 7) % 7);
            PacketWriter w = new PacketWriter();
            w.Int((int)new System.DateTimeOffset(monday).ToUnixTimeSeconds()).Short(Catalogue.WeekFreeHeroes.Length);
            foreach (int h in Catalogue.WeekFreeHeroes)
            {
                w.Int(h);
            }
            c.Send(1, 75, w);
            return "free this week: " + string.Join(", ", Catalogue.WeekFreeHeroes);
        }

        private string BuyPower(Connection c, PacketReader r)
        {
            int type = r.Int();
            int n = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int cost = POWER_PRICE * System.Math.Max(1, n);
            int result = 0;
            if (p.Power >= POWER_MAX) result = ERR_LIMIT;
            else if (p.Credit < cost) result = ERR_NO_MONEY;
            if (result != 0)
            {
                c.Send(1, 68, new PacketWriter().Int(result));
                return "refused: stamina " + p.Power + ", diamonds " + p.Credit;
            }
            Pay(p, Catalogue.CREDIT, cost);
            int add = System.Math.Min(20 * System.Math.Max(1, n), POWER_MAX - p.Power);
            p.Power += add;
            c.Send(1, 68, new PacketWriter().Int(0).Int(add));
            return "+" + add + " stamina for " + cost + " diamonds";
        }

        private string BuyLadderTicket(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            const int price = 50;
            if (p.Credit < price)
            {
                c.Send(1, 85, new PacketWriter().Int(ERR_NO_MONEY));
                return "refused: " + p.Credit + " diamonds, " + price + " needed";
            }
            Pay(p, Catalogue.CREDIT, price);
            p.LadderTickets++;
            c.Send(1, 85, new PacketWriter().Int(0));
            return "ladder ticket bought, " + p.LadderTickets + " held";
        }

        private string LuckyPackage(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            int today = World.Now() / 86400;
            if (p.LuckyDay == today)
            {
                c.Send(1, 142, new PacketWriter().Int(0).Byte(0));
                return "already taken today";
            }
            p.LuckyDay = today;
            p.Gold += 200;
            SendGold(p);
            c.Send(1, 142, new PacketWriter().Int(0).Byte(1).Int(Catalogue.GOLD).Int(200).Int(0));
            return "lucky package: 200 gold";
        }
    }
}
