// A stand-in for the product's update server: the two requests install.exe makes, answered from a
// folder of release zips named by four-part version (1.0.0.2.zip). It holds one product's
// releases, so the ProductType in the path is not looked at.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UpdateServer
{
    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;

        public Server(int port, string folder)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; } // the listener was closed
                try { Answer(ctx); }
                catch (Exception e) { Console.Error.WriteLine(e.Message); }
            }
        }

        /// <summary>
        /// GET /jalteto/version/{ProductType}?version=... answers the newest version there as plain
        /// text; GET /jalteto/file/{Version}?version={newest} answers that version's zip. Anything
        /// else, or a version with no zip, is 404.
        /// </summary>
        private void Answer(HttpListenerContext ctx)
        {
            string[] parts = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
            Dictionary<Version, string> releases = Releases();
            byte[] body = null;
            if (parts.Length == 3 && parts[0] == "jalteto" && parts[1] == "version" && releases.Count > 0)
                body = Encoding.UTF8.GetBytes(releases.Keys.Max().ToString());
            else if (parts.Length == 3 && parts[0] == "jalteto" && parts[1] == "file"
                && Version.TryParse(ctx.Request.QueryString["version"], out Version v) && releases.ContainsKey(v))
                body = File.ReadAllBytes(releases[v]);
            ctx.Response.StatusCode = body == null ? 404 : 200;
            ctx.Response.ContentType = parts.Length > 1 && parts[1] == "file" ? "application/zip" : "text/plain; charset=utf-8";
            if (body != null)
                ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
            Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " -> " + ctx.Response.StatusCode);
        }

        private Dictionary<Version, string> Releases()
        {
            var releases = new Dictionary<Version, string>();
            foreach (string zip in Directory.GetFiles(folder, "*.zip"))
                if (Version.TryParse(Path.GetFileNameWithoutExtension(zip), out Version v) && v.Revision >= 0)
                    releases[v] = zip;
            return releases;
        }
    }
}
