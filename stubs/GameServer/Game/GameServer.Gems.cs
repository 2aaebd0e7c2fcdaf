// Stand-in for the game's server: gems and gem pages (inscriptions), talents, weapons and amulets.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        private void RegisterGems()
        {
            On(1, 32, "ReqUserInscription", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; c.Send(1, 32, GemList(p)); return p.Gems.Count + " gems"; });
            On(1, 37, "ReqInscriptionPage", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; c.Send(1, 37, PageList(p)); return p.GemPages.Count + " gem pages"; });
            On(1, 162, "ReqGemPageInfo", GemPageInfo);
            On(1, 33, "UpdateEquipInscriptionSetting", (c, r) => EquipGems(c, r, 33));
            On(1, 164, "UpdateEquipInscriptionSetting", (c, r) => EquipGems(c, r, 164));
            On(1, 39, "ReqNewInscriptionPage", NewPage);
            On(1, 117, "ReqModifyInscriptionPageName", RenamePage);
            On(1, 34, "ReqFusionInscription", Fuse);
            On(1, 160, "ReqUpgradeGem", UpgradeGem);
            On(1, 139, "ReqBatchFusionGem", BatchFuse);
            On(1, 161, "ReqDecomposeGem", Decompose);
            On(1, 35, "ReqPolishInscription", Polish);
            On(1, 134, "RequestManyPolishGem", (c, r) => { r.Byte(); int ins = r.Int(); c.Send(1, 134, new PacketWriter().Int(ERR_STATE)); return "refused: gem " + ins + " has no polish in this version"; });
            On(1, 135, "ReqChoosePolishGemAttr", (c, r) => { int i = r.Byte(); c.Send(1, 135, new PacketWriter().Int(ERR_STATE)); return "refused: no polish running (" + i + ")"; });
            On(1, 38, "ReqRepairInscriptions", Repair);
            On(1, 163, "ReqOpenGemPageSlot", OpenGemSlot);
            On(1, 63, "ReqPlayerTalentStone", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; c.Send(1, 63, Stones(p)); return p.TalentStones.Count + " talent stone kinds"; });
            On(1, 65, "ReqActiveTalent", ActiveTalent);
            On(1, 66, "ReqResetTalent", (c, r) => ResetTalent(c, r, 66));
            On(1, 170, "ReqLeagueResetTalent", (c, r) => ResetTalent(c, r, 170));
            On(1, 169, "ReqLeagueHeroTalent", (c, r) => "league talents are the hero talents");
            On(1, 61, "WeaponList", Weapons);
            On(1, 210, "WeaponUpLvConfiguration", WeaponConfig);
            On(1, 211, "WeaponUpLvReq", WeaponUp);
            On(1, 100, "ReqLevelUpAmulet", (c, r) => { int i = r.Int(); SendError(c, ERR_NOT_FOUND); return "refused: no amulet " + i; });
            On(1, 101, "ReqEquipAmulet", (c, r) => { int i = r.Int(); r.Byte(); SendError(c, ERR_NOT_FOUND); return "refused: no amulet " + i; });
            On(1, 103, "ReqDisposeAmulet", (c, r) => { int i = r.Int(); SendError(c, ERR_NOT_FOUND); return "refused: no amulet " + i; });
        }

        private static PacketWriter GemList(Player p)
        {
            PacketWriter w = new PacketWriter();
            w.Short(p.Gems.Count);
            int bag = 0;
            foreach (var kv in p.Gems)
            {
                w.Int(kv.Key).Int(kv.Value).Short(bag++);
            }
            return w;
        }

        private static PacketWriter PageList(Player p)
        {
            PacketWriter w = new PacketWriter();
            w.Short(p.GemPages.Count);
            foreach (GemPage g in p.GemPages)
            {
                w.Int(g.Id).BString(g.Name).Short(g.Slots.Count);
                foreach (int s in g.Slots) w.Int(s);
                w.Byte(0);
            }
            return w;
        }

        private string GemPageInfo(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter();
            w.Short(p.GemPages.Count);
            foreach (GemPage g in p.GemPages)
            {
                w.Int(g.Id).BString(g.Name).Short(Catalogue.GemPageSlots);
                for (int i = 0; i < Catalogue.GemPageSlots; i++) w.Int(i < g.Slots.Count ? g.Slots[i] : 0);
            }
            w.Short(Catalogue.GemPageSlots);
            for (int i = 0; i < Catalogue.GemPageSlots; i++)
            {
                w.Byte(i).Byte(p.OpenGemSlots.Contains(i) ? 1 : 0).Short(Catalogue.GOLD).Int(Catalogue.GemSlotOpenGold).Int(0);
            }
            c.Send(1, 162, w);
            return p.GemPages.Count + " gem pages, " + p.OpenGemSlots.Count + " open slots";
        }

        private string EquipGems(Connection c, PacketReader r, int sub)
        {
            int pageId = r.Int();
            int n = r.Short();
            List<int> gems = new List<int>();
            for (int i = 0; i < n; i++) gems.Add(r.Int());
            Player p = P(c);
            if (p == null) return "refused: no character";
            GemPage page = p.GemPages.Find(g => g.Id == pageId);
            if (page == null)
            {
                c.Send(1, sub, new PacketWriter().Int(ERR_NOT_FOUND).Int(0));
                return "refused: no page " + pageId;
            }
            for (int i = 0; i < gems.Count; i++)
            {
                if (gems[i] != 0 && (!p.Gems.ContainsKey(gems[i]) || !p.OpenGemSlots.Contains(i)))
                {
                    c.Send(1, sub, new PacketWriter().Int(ERR_STATE).Int(i));
                    return "refused: slot " + i + " cannot take gem " + gems[i];
                }
            }
            page.Slots = gems;
            c.Send(1, sub, new PacketWriter().Int(0));
            return "page " + pageId + " holds " + gems.FindAll(g => g != 0).Count + " gems";
        }

        private string NewPage(Connection c, PacketReader r)
        {
            string name = r.Fixed(32).Trim();
            int priceType = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int currency = priceType == 2 ? Catalogue.GOLD : Catalogue.CREDIT;    // InscriptionSystem.NewGemPageCost: 2 coin; GemCheckPanel's 0 shows diamonds
            int price = currency == Catalogue.CREDIT ? Catalogue.GemPagePrice : Catalogue.GemPagePrice * 10;
            if (Balance(p, currency) < price)
            {
                c.Send(1, 39, new PacketWriter().Int(ERR_NO_MONEY));
                return "refused: a page costs " + price;
            }
            Pay(p, currency, price);
            int id = 1;
            foreach (GemPage g in p.GemPages) id = System.Math.Max(id, g.Id + 1);
            p.GemPages.Add(new GemPage { Id = id, Name = name.Length > 0 ? name : "Page " + id });
            c.Send(1, 39, new PacketWriter().Int(0).Int(id));
            return "gem page " + id + " '" + name + "' for " + price;
        }

        private string RenamePage(Connection c, PacketReader r)
        {
            int id = r.Int();
            string name = r.Fixed(32).Trim();
            Player p = P(c);
            if (p == null) return "refused: no character";
            GemPage page = p.GemPages.Find(g => g.Id == id);
            if (page == null || name.Length == 0)
            {
                c.Send(1, 117, new PacketWriter().Int(page == null ? ERR_NOT_FOUND : ERR_BAD_NAME));
                return "refused: page " + id;
            }
            page.Name = name;
            c.Send(1, 117, new PacketWriter().Int(0).Int(id));
            return "page " + id + " is now '" + name + "'";
        }

        private static int GemLevel(int itemId)
        {
            return itemId % 10;
        }

        /// <summary>Takes gem instances out of the bag and off every page.</summary>
        private static void RemoveGems(Player p, IEnumerable<int> instances)
        {
            foreach (int i in instances)
            {
                p.Gems.Remove(i);
                foreach (GemPage g in p.GemPages)
                {
                    for (int s = 0; s < g.Slots.Count; s++)
                    {
                        if (g.Slots[s] == i) g.Slots[s] = 0;
                    }
                }
            }
        }

        private int NewGem(Player p, int itemId)
        {
            int instance = 200000 + p.NextInstance++;
            p.Gems[instance] = itemId;
            return instance;
        }

        /// <summary>Five gems of one level make one of the next level, of the last one's kind.</summary>
        private string Fuse(Connection c, PacketReader r)
        {
            int n = r.Short();
            List<int> list = new List<int>();
            for (int i = 0; i < n; i++) list.Add(r.Int());
            Player p = P(c);
            if (p == null) return "refused: no character";
            int item = 0;
            bool ok = list.Count == Catalogue.GemFusionCount;
            foreach (int i in list)
            {
                int it;
                if (!p.Gems.TryGetValue(i, out it) || (item != 0 && GemLevel(it) != GemLevel(item))) ok = false;
                item = it;
            }
            if (!ok || GemLevel(item) >= Catalogue.GemMaxLevel)
            {
                c.Send(1, 34, new PacketWriter().Int(ERR_STATE));
                return "refused: fusion needs " + Catalogue.GemFusionCount + " gems of one level below " + Catalogue.GemMaxLevel;
            }
            RemoveGems(p, list);
            int ins = NewGem(p, item + 1);
            c.Send(1, 34, new PacketWriter().Int(0).Int(ins).Int(item + 1));
            return list.Count + " gems fused into gem " + (item + 1);
        }

        private string UpgradeGem(Connection c, PacketReader r)
        {
            int ins = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int item;
            int cost = 0;
            int result = 0;
            if (!p.Gems.TryGetValue(ins, out item)) result = ERR_NOT_FOUND;
            else if (GemLevel(item) >= Catalogue.GemMaxLevel) result = ERR_LIMIT;
            else if (p.GemStone < (cost = GemLevel(item) * 100)) result = ERR_NO_MONEY;
            if (result != 0)
            {
                c.Send(1, 160, new PacketWriter().Int(result));
                return "refused: gem " + ins + " (" + result + "), gem stone " + p.GemStone;
            }
            p.GemStone -= cost;
            SendProperty(p, Catalogue.GEM_STONE, p.GemStone);
            p.Gems[ins] = item + 1;
            c.Send(1, 160, new PacketWriter().Int(0).Int(ins).Int(item + 1));
            return "gem " + ins + " to " + (item + 1) + " for " + cost + " gem stone";
        }

        private string BatchFuse(Connection c, PacketReader r)
        {
            int goal = r.Short();
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<int> made = new List<int>();
            List<int> used = new List<int>();
            bool again = true;
            while (again)
            {
                again = false;
                Dictionary<int, List<int>> byItem = new Dictionary<int, List<int>>();
                foreach (var kv in p.Gems)
                {
                    if (GemLevel(kv.Value) >= goal) continue;
                    List<int> l;
                    if (!byItem.TryGetValue(kv.Value, out l)) byItem[kv.Value] = l = new List<int>();
                    l.Add(kv.Key);
                }
                foreach (var kv in byItem)
                {
                    if (kv.Value.Count < 3) continue;
                    List<int> three = kv.Value.GetRange(0, 3);
                    RemoveGems(p, three);
                    used.AddRange(three);
                    made.Add(NewGem(p, kv.Key + 1));
                    again = true;
                    break;
                }
            }
            PacketWriter w = new PacketWriter().Int(0).Short(made.FindAll(p.Gems.ContainsKey).Count);
            foreach (int m in made)
            {
                if (p.Gems.ContainsKey(m)) w.Int(m).Int(p.Gems[m]);
            }
            w.Short(used.Count);
            foreach (int u in used) w.Int(u);
            c.Send(1, 139, w);
            return used.Count + " gems fused up to level " + goal;
        }

        private string Decompose(Connection c, PacketReader r)
        {
            int n = r.Short();
            List<int> list = new List<int>();
            for (int i = 0; i < n; i++) list.Add(r.Int());
            Player p = P(c);
            if (p == null) return "refused: no character";
            int stone = 0;
            List<int> gone = list.FindAll(p.Gems.ContainsKey);
            foreach (int i in gone) stone += GemLevel(p.Gems[i]) * 50;
            if (gone.Count == 0)
            {
                c.Send(1, 161, new PacketWriter().Int(ERR_NOT_FOUND));
                return "refused: no such gems";
            }
            RemoveGems(p, gone);
            p.GemStone += stone;
            SendProperty(p, Catalogue.GEM_STONE, p.GemStone);
            c.Send(1, 161, new PacketWriter().Int(0));
            c.Send(1, 32, GemList(p));
            return gone.Count + " gems broken into " + stone + " gem stone";
        }

        private string Polish(Connection c, PacketReader r)
        {
            int type = r.Short();
            int ins = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int item;
            if (!p.Gems.TryGetValue(ins, out item) || p.Gold < Catalogue.GemPolishGold)
            {
                c.Send(1, 35, new PacketWriter().Int(item == 0 ? ERR_NOT_FOUND : ERR_NO_MONEY));
                return "refused: gem " + ins;
            }
            Pay(p, Catalogue.GOLD, Catalogue.GemPolishGold);
            // Polishing turns the gem into the next kind of its level.
            int next = item / 10 % 10 < 2 ? item + 10 : item - 20;
            RemoveGems(p, new[] { ins });
            int nins = NewGem(p, next);
            c.Send(1, 35, new PacketWriter().Int(0).Int(nins).Int(next).Int(0).Short(0));
            return "gem " + item + " polished into " + next + " for " + Catalogue.GemPolishGold + " gold";
        }

        private string Repair(Connection c, PacketReader r)
        {
            int n = r.Short();
            List<int> list = new List<int>();
            for (int i = 0; i < n; i++) list.Add(r.Int());
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<int> ok = list.FindAll(p.Gems.ContainsKey);
            PacketWriter w = new PacketWriter().Int(0).Short(ok.Count);
            foreach (int i in ok) w.Int(i);
            c.Send(1, 38, w);
            return ok.Count + " gems whole (gems do not wear here)";
        }

        private string OpenGemSlot(Connection c, PacketReader r)
        {
            int slot = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int result = 0;
            if (slot >= Catalogue.GemPageSlots) result = ERR_NOT_FOUND;
            else if (p.OpenGemSlots.Contains(slot)) result = ERR_STATE;
            else if (p.Gold < Catalogue.GemSlotOpenGold) result = ERR_NO_MONEY;
            c.Send(1, 163, new PacketWriter().Int(result));
            if (result != 0) return "refused: slot " + slot + " (" + result + ")";
            Pay(p, Catalogue.GOLD, Catalogue.GemSlotOpenGold);
            p.OpenGemSlots.Add(slot);
            return "gem slot " + slot + " opened for " + Catalogue.GemSlotOpenGold + " gold";
        }

        private static PacketWriter Stones(Player p)
        {
            PacketWriter w = new PacketWriter();
            w.Short(p.TalentStones.Count);
            foreach (var kv in p.TalentStones) w.Int(kv.Key).Int(kv.Value);
            return w;
        }

        /// <summary>A talent id is its hero id * 100 + its number (configs/Ability); lighting one costs
        /// that hero's talent stones (60000 + hero id, the stone's UserHero): 1 for talents 1-2, 2 for 3-4.</summary>
        private string ActiveTalent(Connection c, PacketReader r)
        {
            int talent = r.Int();
            int cost = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            OwnedHero h = p.FindHero(talent / 100);
            int stone = Catalogue.TalentStoneOf(talent / 100);
            int need = Catalogue.TalentStoneCost(talent);
            int have;
            p.TalentStones.TryGetValue(stone, out have);
            int result = 0;
            if (h == null) result = ERR_NOT_FOUND;
            else if (h.Talents.Contains(talent)) result = ERR_OWNED;
            else if (cost != 0 || have < need) result = ERR_NO_MONEY;    // talent chips: none are held
            c.Send(1, 65, new PacketWriter().Int(result));
            if (result != 0) return "refused: talent " + talent + " (" + result + ")";
            p.TalentStones[stone] = have - need;
            h.Talents.Add(talent);
            c.Send(1, 64, new PacketWriter().Short(1).Int(stone).Int(have - need));
            return "talent " + talent + " lit on hero " + h.HeroId + " for " + need + " stones, " + (have - need) + " left";
        }

        private string ResetTalent(Connection c, PacketReader r, int sub)
        {
            int cost = r.Int();
            int heroId = r.Int();
            int n = r.Short();
            List<int> list = new List<int>();
            for (int i = 0; i < n; i++) list.Add(r.Int());
            Player p = P(c);
            if (p == null) return "refused: no character";
            OwnedHero h = p.FindHero(heroId);
            if (h == null)
            {
                c.Send(1, sub, new PacketWriter().Int(ERR_NOT_FOUND));
                return "refused: no hero " + heroId;
            }
            // The client refunds the lit talents' stones, lights its new ones and sends that list: it replaces the old one.
            int stone = Catalogue.TalentStoneOf(heroId);
            int have;
            p.TalentStones.TryGetValue(stone, out have);
            h.Talents.ForEach(t => have += Catalogue.TalentStoneCost(t));
            list.ForEach(t => have -= Catalogue.TalentStoneCost(t));
            if (have < 0 || list.Exists(t => t / 100 != heroId))
            {
                c.Send(1, sub, new PacketWriter().Int(ERR_NO_MONEY));
                return "refused: talents " + string.Join(",", list) + " for hero " + heroId;
            }
            h.Talents = list;
            p.TalentStones[stone] = have;
            c.Send(1, sub, new PacketWriter().Int(0));
            c.Send(1, 64, new PacketWriter().Short(1).Int(stone).Int(have));
            SendHero(p, h, 2);
            return "talents of hero " + heroId + " reset to " + string.Join(",", list) + ", " + have + " stones left";
        }

        private string Weapons(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter();
            w.Short(p.Weapons.Count);
            foreach (var kv in p.Weapons)
            {
                w.Int(kv.Key).Int(0).Int(0).Int(kv.Key).Byte(kv.Value);
            }
            c.Send(1, 61, w);
            return p.Weapons.Count + " weapons";
        }

        private string WeaponConfig(Connection c, PacketReader r)
        {
            PacketWriter w = new PacketWriter();
            w.Short(Catalogue.StarterWeapons.Length);
            foreach (int weapon in Catalogue.StarterWeapons)
            {
                w.Int(weapon).Byte(Catalogue.WeaponMaxLevel).Short(Catalogue.WeaponMaxLevel);
                for (int lv = 1; lv <= Catalogue.WeaponMaxLevel; lv++)
                {
                    w.Int(weapon).Int(Catalogue.WeaponLevelGold * lv).Int(0).Int(0).Byte(lv);
                }
            }
            c.Send(1, 210, w);
            return "weapon level table";
        }

        private string WeaponUp(Connection c, PacketReader r)
        {
            int pay = r.Byte();
            int weapon = r.Int();
            int attr = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int lv;
            int error = 0;
            if (!p.Weapons.TryGetValue(weapon, out lv)) error = 1;
            else if (lv >= Catalogue.WeaponMaxLevel) error = 2;
            else if (p.Gold < Catalogue.WeaponLevelGold * (lv + 1)) error = 3;
            if (error != 0)
            {
                c.Send(1, 211, new PacketWriter().Byte(error));
                return "refused: weapon " + weapon + " (" + (error == 1 ? "not owned" : error == 2 ? "at top level" : "too little gold") + ")";
            }
            Pay(p, Catalogue.GOLD, Catalogue.WeaponLevelGold * (lv + 1));
            p.Weapons[weapon] = ++lv;
            c.Send(1, 211, new PacketWriter().Byte(0).Int(weapon).Int(attr).Byte(lv));
            return "weapon " + weapon + " to level " + lv;
        }
    }
}
