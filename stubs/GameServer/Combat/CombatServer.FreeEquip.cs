// Stand-in for the game's server: the free equipment of the combat server's god battle.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Combat
{
    /// <summary>
    /// In a god 3v3 (match types PVP_GOD_3V3 and its team's) a player's hero that falls is offered a
    /// piece of the battle shop's equipment for free (50/125 FreeEquipListRev: the seconds it stays
    /// open, the other pieces, the one offered, the diamonds a change costs). A change (50/126,
    /// answered with the new piece and the next change's cost, or 0 when refused) swaps the offered
    /// piece for the next other one and costs the player diamonds; the pick (50/127, 1 taken, 0 not)
    /// puts the offered piece in the hero's bag (50/31) while the offer is open.
    /// </summary>
    public partial class CombatServer
    {
        public const int GOD_3V3 = 13;              // RemoteCombatMode.PVP_GOD_3V3
        public const int GOD_3V3_TEAM = 14;         // RemoteCombatMode.PVP_GOD_3V3_TEAM
        public const int BAG_EQUIP = 2;             // BattleBagType.BattleEquipBag
        public const int FREE_EQUIP_CHANGE_COST = 10;

        private class FreeEquip
        {
            public List<int> Others;
            public int Offered;
            public int Cost;
            public long Until;
        }

        /// <summary>The open offer of each hero, by combat.</summary>
        private readonly ConditionalWeakTable<CombatMatch, Dictionary<int, FreeEquip>> mFreeEquip = new ConditionalWeakTable<CombatMatch, Dictionary<int, FreeEquip>>();

        private void RegisterFreeEquip()
        {
            On(50, 126, "ChangeFreeEquip", ChangeFreeEquip);
            On(50, 127, "GetFreeEquip", GetFreeEquip);
        }

        /// <summary>Called as an actor falls (Kill): a player's hero of a god battle gets an offer for the seconds it is down.</summary>
        private void OfferFreeEquip(CombatMatch m, CombatActor dead, int seconds)
        {
            int i = PlayerHeroes(m).IndexOf(dead);
            Connection c = i == 0 ? m.Combat : i > 0 ? m.Mates[i - 1].Combat : null;
            if (c == null || (m.CombatMod != GOD_3V3 && m.CombatMod != GOD_3V3_TEAM)) return;
            LoadShop();
            List<int> pieces = new List<int>();
            foreach (ShopItem item in ShopItems.Values)
            {
                if (item.MaxStack == 1) pieces.Insert(W.Rand.Next(pieces.Count + 1), item.Id);
            }
            if (pieces.Count == 0) return;
            FreeEquip offer = new FreeEquip { Offered = pieces[0], Others = pieces.GetRange(1, pieces.Count - 1), Cost = FREE_EQUIP_CHANGE_COST, Until = World.NowMs() + seconds * 1000L };
            mFreeEquip.GetOrCreateValue(m)[dead.ActorId] = offer;
            PacketWriter w = new PacketWriter().Byte(seconds).Short(offer.Others.Count);
            foreach (int id in offer.Others) w.Int(id);
            c.Send(50, 125, w.Int(offer.Offered).Int(offer.Cost));
            Log.Line(Name, "50/125 FreeEquipList: actor " + dead.ActorId + " offered item " + offer.Offered + " (or " + string.Join(",", offer.Others) + ") for " + seconds + " s");
        }

        /// <summary>The open offer of the hero of the player on the connection, or null.</summary>
        private FreeEquip OfferOf(CombatMatch m, CombatActor hero)
        {
            Dictionary<int, FreeEquip> offers;
            FreeEquip offer;
            if (m == null || hero == null || !mFreeEquip.TryGetValue(m, out offers) || !offers.TryGetValue(hero.ActorId, out offer)) return null;
            return offer.Until >= World.NowMs() ? offer : null;
        }

        private string ChangeFreeEquip(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            CombatActor hero = m == null ? null : HeroOf(m, c);
            FreeEquip offer = OfferOf(m, hero);
            if (offer == null || offer.Others.Count == 0) return Answer(c, 126, new PacketWriter().Int(0).Int(0), "refused: no free equipment to change");
            Player p = PlayerOf(m, c);
            if (p.Credit < offer.Cost) return Answer(c, 126, new PacketWriter().Int(0).Int(offer.Cost), "refused: " + p.Credit + " diamonds, " + offer.Cost + " needed");
            p.Credit -= offer.Cost;
            Game.GameServer.SendCredit(p);
            int paid = offer.Cost;
            offer.Offered = offer.Others[0];
            offer.Others.RemoveAt(0);
            offer.Cost += FREE_EQUIP_CHANGE_COST;
            return Answer(c, 126, new PacketWriter().Int(offer.Offered).Int(offer.Cost), "actor " + hero.ActorId + " changed the free equipment to item " + offer.Offered + " for " + paid + " diamonds");
        }

        private string GetFreeEquip(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            CombatActor hero = m == null ? null : HeroOf(m, c);
            FreeEquip offer = OfferOf(m, hero);
            if (offer == null) return Answer(c, 127, new PacketWriter().Byte(0), "refused: no free equipment offered");
            Dictionary<int, int[]> bag = BagOf(m, hero.ActorId);
            int slot = SlotFor(ShopItems[offer.Offered], bag, new List<int>());
            if (slot < 0) return Answer(c, 127, new PacketWriter().Byte(0), "refused: bag of actor " + hero.ActorId + " is full");
            bag[slot] = new[] { mNextItemInstance++, offer.Offered, 1 };
            mFreeEquip.GetOrCreateValue(m).Remove(hero.ActorId);
            SendSlot(m, BAG_EQUIP, hero.ActorId, slot, bag);
            return Answer(c, 127, new PacketWriter().Byte(1), "actor " + hero.ActorId + " took free item " + offer.Offered + " into slot " + slot);
        }
    }
}
