// Stand-in for the game's server: the publish (login) server, public commands 0/13-21.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Publish
{
    /// <summary>
    /// Logs an account in (guest by name, or name and password), registers accounts, hands out
    /// free account names, lists the game servers and, on select, gives the client the game
    /// server's address and a sign that the game server checks.
    /// </summary>
    public class PublishServer : TcpService
    {
        public const int ERR_BAD_PASSWORD = 1001;
        public const int ERR_NO_ACCOUNT = 1002;
        public const int ERR_NAME_TAKEN = 1004;
        public const int ERR_BAD_NAME = 1005;
        public const int ERR_NOT_LOGGED_IN = 1006;

        private readonly Config mCfg;

        public PublishServer(Config cfg)
            : base("publish", cfg.PublishPort)
        {
            mCfg = cfg;
            On(0, 13, "UserLogin", Login);
            On(0, 14, "GetServerList", ServerList);
            On(0, 15, "PublishServerSelect", Select);
            On(0, 20, "GetRandAccount", RandAccount);
            On(0, 21, "UserRegister", Register);
        }

        private string Login(Connection c, PacketReader r)
        {
            int mode = r.Int();
            string name = r.BString();
            string password = mode == 1 ? string.Empty : r.BString();
            string version = r.BString();
            r.Byte();
            r.Byte();

            int result = 0;
            string done;
            Account a = W.FindAccount(name);
            if (mode == 1)
            {
                // Guest login by name alone: an empty or unknown name opens a guest account.
                if (a == null)
                {
                    a = W.CreateAccount(name == string.Empty ? W.FreeAccountName() : name, string.Empty);
                    done = "new guest account " + a.Name;
                }
                else if (a.Password != string.Empty)
                {
                    result = ERR_BAD_PASSWORD;
                    done = "refused: account " + a.Name + " needs its password";
                }
                else
                {
                    done = "guest " + a.Name;
                }
            }
            else if (mode == 2)
            {
                if (a == null)
                {
                    result = ERR_NO_ACCOUNT;
                    done = "refused: no account " + name;
                }
                else if (a.Password != password)
                {
                    result = ERR_BAD_PASSWORD;
                    done = "refused: wrong password for " + a.Name;
                }
                else
                {
                    done = "account " + a.Name;
                }
            }
            else
            {
                // A channel (SDK) login: the channel's user id is the name, its session the
                // password; the first login opens the account.
                string channelName = "ch" + mode + ":" + name;
                a = W.FindAccount(channelName);
                if (a == null)
                {
                    a = W.CreateAccount(channelName, string.Empty);
                    done = "new channel account " + a.Name;
                }
                else
                {
                    done = "channel account " + a.Name;
                }
            }

            PacketWriter w = new PacketWriter();
            w.Int(result).Int(mode).Int(result == 0 ? a.Id : 0).BString(result == 0 ? a.Name : string.Empty);
            w.Byte(result == 0 && a.IsNew ? 1 : 0);
            c.Send(0, 13, w);
            if (result != 0)
            {
                return done;
            }
            a.IsNew = false;
            c.Tag = a;
            c.Send(0, 14, ServerListOf(a));
            return done + " (version " + version + "), server list sent";
        }

        private PacketWriter ServerListOf(Account a)
        {
            // The client preselects the entry with the latest login time, the last one on a tie,
            // so the open server comes last.
            PacketWriter w = new PacketWriter();
            w.Int(2);
            w.Int(Catalogue.ServerClosedId).Int(0).BString("selneRo 2 (maintenance)").Byte(0).Short(2).Byte(1);
            Player p = W.FindPlayer(a.Id, Catalogue.ServerOpenId);
            int last = p != null ? p.CreateTime : 0;
            w.Int(Catalogue.ServerOpenId).Int(last).BString("selneRo 1").Byte(2).Short(1).Byte(1);
            return w;
        }

        private string ServerList(Connection c, PacketReader r)
        {
            Account a = c.Tag as Account;
            if (a == null)
            {
                return "ignored: not logged in";
            }
            c.Send(0, 14, ServerListOf(a));
            return "2 servers listed";
        }

        private string Select(Connection c, PacketReader r)
        {
            int serverId = r.Int();
            Account a = c.Tag as Account;
            PacketWriter w = new PacketWriter();
            if (a == null)
            {
                w.Int(0).BString("Please log in first.");
                c.Send(0, 15, w);
                return "refused: not logged in";
            }
            if (serverId != Catalogue.ServerOpenId)
            {
                w.Int(0).BString("Server " + serverId + " is under maintenance. Please choose selneRo 1.");
                c.Send(0, 15, w);
                return "refused: server " + serverId + " is closed";
            }
            a.SelectedServer = serverId;
            a.Sign = NewSign();
            w.Int(a.Id);
            w.Fixed(serverId + "/127.0.0.1/" + mCfg.GamePort, 64);
            w.Fixed(a.Sign, 8);
            w.BString("Welcome to selneRo 1 (local server).");
            c.Send(0, 15, w);
            return "account " + a.Name + " to game server 127.0.0.1:" + mCfg.GamePort + " sign " + a.Sign;
        }

        private string NewSign()
        {
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            char[] s = new char[8];
            for (int i = 0; i < 8; i++)
            {
                s[i] = chars[W.Rand.Next(chars.Length)];
            }
            return new string(s);
        }

        private string RandAccount(Connection c, PacketReader r)
        {
            string name = W.FreeAccountName();
            c.Send(0, 20, new PacketWriter().Fixed(name, 32));
            return "offered free name " + name;
        }

        private string Register(Connection c, PacketReader r)
        {
            string name = r.Fixed(32).Trim();
            string password = r.Fixed(32);
            int result = 0;
            string done;
            if (name.Length < 3 || password.Length < 1)
            {
                result = ERR_BAD_NAME;
                done = "refused: name or password too short";
            }
            else if (W.FindAccount(name) != null)
            {
                result = ERR_NAME_TAKEN;
                done = "refused: " + name + " is taken";
            }
            else
            {
                Account a = W.CreateAccount(name, password);
                done = "account " + a.Name + " (id " + a.Id + ") registered";
            }
            c.Send(0, 21, new PacketWriter().Int(result));
            return done;
        }
    }
}
