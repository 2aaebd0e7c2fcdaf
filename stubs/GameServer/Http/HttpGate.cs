// Stand-in for the game's server: the HTTP gate the client asks for its publish-server addresses.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer.Http
{
    /// <summary>
    /// GET /gate answers GameHallScene.OnRequestPublicGate with {"gate1":"127.0.0.1:port",...};
    /// POST /apimob/cdncheck takes the client's slow-gate report; /update is the page a
    /// forced update sends the player to.
    /// </summary>
    public class HttpGate
    {
        private readonly Config mCfg;
        private HttpListener mListener;

        public HttpGate(Config cfg)
        {
            mCfg = cfg;
        }

        public void Start()
        {
            mListener = new HttpListener();
            mListener.Prefixes.Add("http://127.0.0.1:" + mCfg.HttpPort + "/");
            mListener.Start();
            Thread t = new Thread(Loop);
            t.IsBackground = true;
            t.Name = "http";
            t.Start();
            Log.Line("http", "listening on http://127.0.0.1:" + mCfg.HttpPort + "/gate");
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(ctx);
                }
                catch (Exception e)
                {
                    Log.Line("http", "failed: " + e.Message);
                }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            string body;
            int status = 200;
            string type = "application/json";
            string done;
            if (path == "/gate")
            {
                string gate = "127.0.0.1:" + mCfg.PublishPort;
                body = "{\"gate1\":\"" + gate + "\",\"gate2\":\"" + gate + "\",\"gate3\":\"" + gate + "\"}";
                done = "gate list: publish server " + gate;
            }
            else if (path == "/apimob/cdncheck")
            {
                string form = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                body = "{\"result\":0}";
                done = "cdn report taken: " + form;
            }
            else if (path == "/update")
            {
                type = "text/plain";
                body = "selneRo " + mCfg.MinVersion + " or newer is needed to play on this server.";
                done = "update page";
            }
            else
            {
                status = 404;
                type = "text/plain";
                body = "not found";
                done = "not found";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            Log.Line("http", ctx.Request.HttpMethod + " " + path + ": " + done);
        }
    }
}
