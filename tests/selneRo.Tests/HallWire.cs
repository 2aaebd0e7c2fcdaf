using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Tests
{
    /// <summary>
    /// What the game sends to the game server (or on its combat link) while an action runs, caught on a socket
    /// of this machine and split into packets as RemoteManager splits what it reads.
    /// </summary>
    static class HallWire
    {
        public static List<BaseStructRev> Sent(Action action)
        {
            return Caught(action, false);
        }

        public static List<BaseStructRev> CombatSent(Action action)
        {
            return Caught(action, true);
        }

        private static List<BaseStructRev> Caught(Action action, bool combat)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            RemoteManager remote = TSingleton<RemoteManager>.GetInstance();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                if (combat) remote.ConnectCombatServer("127.0.0.1", port, true);
                else remote.ConnectGameServer("127.0.0.1", port);
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    Stopwatch clock = Stopwatch.StartNew();
                    while (!(combat ? remote.combatSocket.Isconnected() : remote.gameSocket.Isconnected()) && clock.ElapsedMilliseconds < 2000) System.Threading.Thread.Sleep(5);
                    action();
                    List<byte> bytes = new List<byte>();
                    byte[] buffer = new byte[4096];
                    server.ReceiveTimeout = 300;
                    try
                    {
                        for (int n; (n = server.GetStream().Read(buffer, 0, buffer.Length)) > 0; ) bytes.AddRange(buffer[..n]);
                    }
                    catch (System.IO.IOException)
                    {
                        // nothing more arrived in time: all that was sent is read
                    }
                    List<BaseStructRev> got = new List<BaseStructRev>();
                    RemoteManager.SplitPackage(bytes.ToArray(), 0, bytes.Count, null, got);
                    return got;
                }
            }
            finally
            {
                if (combat) remote.DisposeCombatServer();
                else remote.DisposeGameServer();
                listener.Stop();
            }
        }
    }
}
