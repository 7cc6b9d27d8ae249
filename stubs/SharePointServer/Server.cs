// Stand-in for a SharePoint server: answers the requests of stubs/SharePointClient from a sites file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace SharePointServer
{
    public class Server
    {
        /// <summary>One line of the sites file: path|title|sign-in|deny custom pages|lists as title:default view URL:base type;...</summary>
        private class Site
        {
            public string[] Fields;
            public string Path => Fields[0];
            public bool DenyCustomPages;
        }

        private HttpListener _listener;
        private List<Site> _sites;
        private readonly HashSet<string> _tokens = new HashSet<string>();

        /// <summary>mono SharePointServer.exe &lt;port&gt; &lt;sites file&gt;</summary>
        public static void Main(string[] args)
        {
            new Server().Start(int.Parse(args[0]), args[1]);
            Console.WriteLine($"SharePoint stand-in on http://localhost:{args[0]}/, sites from {args[1]}");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port, string sitesFile)
        {
            _sites = File.ReadAllLines(sitesFile).Where(l => l.Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split('|')).Select(f => new Site { Fields = f, DenyCustomPages = bool.Parse(f[3]) }).ToList();
            _listener = new HttpListener();
            _listener.Prefixes.Add($"http://localhost:{port}/");
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true) Handle(_listener.GetContext());
                }
                catch (Exception) { } // the listener was stopped
            }) { IsBackground = true }.Start();
        }

        public void Stop() => _listener.Close();

        private Site Find(string path) => _sites.FirstOrDefault(s => string.Equals(s.Path.TrimEnd('/'), path.TrimEnd('/'), StringComparison.OrdinalIgnoreCase));

        private static string Record(params object[] pairs)
        {
            var text = new StringBuilder();
            for (int i = 0; i < pairs.Length; i += 2) text.Append(i == 0 ? "" : "&").Append(pairs[i]).Append('=').Append(Uri.EscapeDataString(pairs[i + 1].ToString()));
            return text.Append('\n').ToString();
        }

        /// <summary>Requests are &lt;site path&gt;/_api/&lt;operation&gt;; see stubs/SharePointClient.</summary>
        private void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest request = ctx.Request;
            HttpListenerResponse response = ctx.Response;
            string path = request.Url.AbsolutePath;
            string authority = request.Url.GetLeftPart(UriPartial.Authority);
            int api = path.IndexOf("/_api/", StringComparison.Ordinal);
            Site site = api < 0 ? null : Find(Uri.UnescapeDataString(path.Substring(0, api)));
            string op = api < 0 ? null : path.Substring(api + 6);
            Dictionary<string, string> form = new StreamReader(request.InputStream).ReadToEnd().Split('&').Select(p => p.Split('='))
                .Where(p => p.Length == 2).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1].Replace('+', ' ')));
            string body = "";
            string[] auth = site?.Fields[2].Split(new[] {':'}, 2);
            string cookie = request.Cookies["FedAuth"]?.Value;
            if (site == null)
            {
                response.StatusCode = 404;
            }
            else if (op == "signin")
            {
                // Forms sign-in: the right user and password get a sign-in cookie.
                if (auth[0] == "cookie" && auth[1] == form["user"] + ":" + form["password"])
                {
                    string token = Guid.NewGuid().ToString("N");
                    _tokens.Add(site.Path + token);
                    response.AppendHeader("Set-Cookie", $"FedAuth={token}; path=/");
                }
                else response.StatusCode = 403;
            }
            else if (auth[0] == "cookie" && !_tokens.Contains(site.Path + cookie))
            {
                // Claims sites name their sign-in page, as SharePoint does.
                response.StatusCode = 401;
                response.AddHeader("X-FORMS_BASED_AUTH_REQUIRED", authority + "/_forms/default.aspx?ReturnUrl=/_layouts/15/error.aspx");
                response.AddHeader("X-Forms_Based_Auth_Return_Url", authority + "/_layouts/15/error.aspx");
            }
            else if (auth[0] != "anonymous" && auth[0] != "cookie" && request.Headers["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(site.Fields[2])))
            {
                // Only an exact Basic header built from the sites file's user:password passes;
                // SharePoint Online does not accept Basic authentication.
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"SharePoint\"");
            }
            else if (op == "web")
            {
                body = Record("Title", site.Fields[1], "ServerRelativeUrl", site.Path, "EffectiveBasePermissions", site.DenyCustomPages ? "" : "AddAndCustomizePages");
            }
            else if (op == "web/lists")
            {
                using (MD5 md5 = MD5.Create())
                {
                    // List ids are an MD5 of the site path and list title, so they stay the same
                    // across restarts, while SharePoint gives each new list its own random id.
                    body = string.Concat(site.Fields[4].Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(':')).Select(l =>
                        Record("Id", new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(site.Path + l[0]))), "Title", l[0], "DefaultViewUrl", l[1], "BaseType", l[2])));
                }
            }
            else if (op == "weburl")
            {
                // The site whose path is the longest prefix of the page's path.
                string page = new Uri(request.QueryString["page"]).AbsolutePath;
                Site web = _sites.Where(s => s.Path == "/" || page.StartsWith(s.Path.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(s => s.Path.Length).FirstOrDefault();
                if (web == null) response.StatusCode = 404;
                else body = Record("Url", authority + web.Path);
            }
            else if (op == "tenant/site")
            {
                // Tenant administration: a site's custom-pages setting, changed at once when posted.
                Site target = Find(new Uri(request.QueryString["url"]).AbsolutePath);
                if (target == null) response.StatusCode = 404;
                else if (request.HttpMethod != "POST") body = Record("DenyAddAndCustomizePages", target.DenyCustomPages ? "Enabled" : "Disabled");
                else
                {
                    target.DenyCustomPages = form["DenyAddAndCustomizePages"] == "Enabled";
                    // The operation is always reported complete, while SharePoint Online may
                    // return one still running that the caller has to poll.
                    body = Record("IsComplete", true, "PollingInterval", 100);
                }
            }
            else response.StatusCode = 404;

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
