// Stand-in for the game's server: the config tables the client asks for by type (main 132 for
// ConfigManager, main 165 for ServerConfigManager), built from the server's catalogue and the player.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        /// <summary>1/132 UserConfigRev: the rows of one ConfigDefine.ConfigType, "type_field_..." joined by '|'; empty when the server has none of that type.</summary>
        private string Config(Connection c, PacketReader r)
        {
            int type = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<string> rows = new List<string>();
            for (int level = 1; level <= Catalogue.GemMaxLevel; level++)
            {
                // 3 polish price: level, diamonds, gold (polishing is paid in gold only)
                if (type == 3) rows.Add("3_" + level + "_0_" + Catalogue.GemPolishGold);
                // 4/6 time discounts of one and nine polishes: level, diamond and gold percent (100: none)
                if (type == 4 || type == 6) rows.Add(type + "_" + level + "_100_100");
                // 5/7 count discounts: level, counts/percents for diamonds, then for gold
                if (type == 5 || type == 7) rows.Add(type + "_" + level + "_1_100_1_100");
            }
            // 8 everyday score award: id, task score needed, item, count (claimed on activity 22)
            if (type == 8)
            {
                int[] a = Catalogue.DailyScoreAward;
                rows.Add("8_" + a[0] + "_" + a[1] + "_" + a[2] + "_" + a[3]);
            }
            // 9 week awards: id, task score needed, item count, then item, count, end time (claimed on activity 27)
            if (type == 9)
            {
                for (int id = 1; id <= Catalogue.WeekAwards; id++) rows.Add("9_" + id + "_" + id * Catalogue.WeekAwardScore + "_1_" + Catalogue.ItemGoldBox + "_1_0");
            }
            string config = string.Join("|", rows);
            c.Send(1, 132, new PacketWriter().BString(config));
            return "config type " + type + ": " + rows.Count + " rows";
        }

        /// <summary>1/165 NotifyUserConfig2Rev: one ServerConfigDefine table, "type_field_..."; empty when the server has none of that type.</summary>
        private string Config2(Connection c, PacketReader r)
        {
            int type = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            string config = string.Empty;
            // 201-599 a hero's recommended gems: the attribute of the red, blue, green and purple gem, each with 1 for a percentage
            if (type > 200 && type < 600 && System.Array.IndexOf(Catalogue.AllHeroes, type) >= 0)
            {
                int[] a = Catalogue.GemKindAttributes;
                config = type + "_" + a[0] + "_0_" + a[1] + "_0_" + a[2] + "_0_0_0";
            }
            // above 1000000 a hero's league talents: the three the player has lit on that hero (0 for none)
            OwnedHero hero = type > 1000000 ? p.Heroes.Find(h => h.HeroId == type - 1000000) : null;
            if (hero != null)
            {
                config = type.ToString();
                for (int i = 0; i < 3; i++) config += "_" + (i < hero.Talents.Count ? hero.Talents[i] : 0);
            }
            c.Send(1, 165, new PacketWriter().BString(config));
            return "config type " + type + (config.Length > 0 ? "" : ": none");
        }

        /// <summary>18/22 GetEverydayTaskAwardRev: the everyday score award, once a day when the task score reaches it.</summary>
        private string DailyScoreAward(Connection c, PacketReader r)
        {
            int id = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int[] a = Catalogue.DailyScoreAward;
            int result = 0;
            if (id != a[0]) result = ERR_NOT_FOUND;
            else if (p.ScoreAwardDay == Today()) result = ERR_STATE;
            else if (p.TaskScore < a[1]) result = ERR_LIMIT;
            c.Send(18, 22, new PacketWriter().Int(result));
            if (result != 0) return "refused: everyday score award " + id + " (" + result + ")";
            p.ScoreAwardDay = Today();
            Deliver(p, 4, a[2], a[3]);
            return "everyday score award: item " + a[2] + " x" + a[3];
        }
    }
}
