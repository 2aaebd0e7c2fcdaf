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
    /// The hall jobs' tests: a packet as the server sends it, split off the stream, decrypted and handed to its
    /// receiver by NetManager, as RemoteManager does with what the game socket reads; and what the game
    /// sends to the game server while an action runs, caught on a socket of this machine.
    /// </summary>
    static class HallWire
    {
        public static void Receive(short command, short sub, Action<BaseStructSend> body)
        {
            BaseStructSend send = new BaseStructSend(command, sub);
            body(send);
            byte[] bytes = (byte[])send.packge(null, 0).Clone();
            List<BaseStructRev> got = new List<BaseStructRev>();
            RemoteManager.SplitPackage(bytes, 0, bytes.Length, null, got);
            TSingleton<NetManager>.GetInstance().OnNotifyRemoteEvent(got[0], got[0].mCommand, got[0].mSubCommand);
        }

        public static List<BaseStructRev> Sent(Action action)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            RemoteManager remote = TSingleton<RemoteManager>.GetInstance();
            try
            {
                remote.ConnectGameServer("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    Stopwatch clock = Stopwatch.StartNew();
                    while (!remote.gameSocket.Isconnected() && clock.ElapsedMilliseconds < 2000) System.Threading.Thread.Sleep(5);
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
                remote.DisposeGameServer();
                listener.Stop();
            }
        }
    }
}
