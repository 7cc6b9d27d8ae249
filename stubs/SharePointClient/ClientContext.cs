// Stand-in for the SharePoint client library (CSOM): the members the add-in calls, over the HTTP protocol of stubs/SharePointServer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Security;

namespace Microsoft.SharePoint.Client
{
    public enum ClientAuthenticationMode
    {
        Default,
        FormsAuthentication,
        Anonymous
    }

    public enum BaseType
    {
        GenericList = 0,
        DocumentLibrary = 1
    }

    public enum PermissionKind
    {
        AddAndCustomizePages = 19
    }

    public class FormsAuthenticationLoginInfo
    {
        public FormsAuthenticationLoginInfo(string loginName, string password)
        {
            LoginName = loginName;
            Password = password;
        }

        public string LoginName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>The stand-in server takes these as Basic credentials.</summary>
    public class SharePointOnlineCredentials : ICredentials
    {
        private readonly NetworkCredential _credential;

        public SharePointOnlineCredentials(string username, SecureString password)
        {
            _credential = new NetworkCredential(username, password);
        }

        public NetworkCredential GetCredential(Uri uri, string authType) => _credential;
    }

    public class WebRequestExecutor
    {
        public HttpWebRequest WebRequest { get; internal set; }
    }

    public class WebRequestEventArgs : EventArgs
    {
        public WebRequestExecutor WebRequestExecutor { get; internal set; }
    }

    /// <summary>A set of permission names as the server sends them, comma separated.</summary>
    public class BasePermissions
    {
        private readonly string[] _names;

        internal BasePermissions(string names)
        {
            _names = names.Split(',');
        }

        /// <summary>
        /// Looks the kind's name up in the list the server sent; in CSOM, BasePermissions is a bit
        /// mask held as high and low 32-bit values.
        /// </summary>
        public bool Has(PermissionKind perm) => _names.Contains(perm.ToString());
    }

    public class ClientContext : IDisposable
    {
        private readonly List<ClientObject> _pending = new List<ClientObject>();
        private readonly CookieContainer _cookies = new CookieContainer();
        private Web _web;
        private bool _signedIn;

        public ClientContext(string webFullUrl)
        {
            Url = webFullUrl.TrimEnd('/');
        }

        public string Url { get; }
        public Web Web => _web ?? (_web = new Web { Context = this, Path = "web" });
        public ICredentials Credentials { get; set; }
        public ClientAuthenticationMode AuthenticationMode { get; set; }
        public FormsAuthenticationLoginInfo FormsAuthenticationLoginInfo { get; set; }
        public event EventHandler<WebRequestEventArgs> ExecutingWebRequest;

        /// <summary>Queues the object; ExecuteQuery fills it (the server always sends every property).</summary>
        public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals) where T : ClientObject
        {
            if (!_pending.Contains(clientObject)) _pending.Add(clientObject);
        }

        /// <summary>The result fills when ExecuteQuery has loaded the collection.</summary>
        public IEnumerable<T> LoadQuery<T>(ClientObjectQuery<T> query) where T : ClientObject
        {
            Load(query.Collection);
            return query.Collection.Where(query.Predicate);
        }

        public void ExecuteQuery()
        {
            if (AuthenticationMode == ClientAuthenticationMode.FormsAuthentication && !_signedIn)
            {
                // Forms sign-in: the server answers with its sign-in cookie, which later requests carry.
                Send("signin", "user=" + Uri.EscapeDataString(FormsAuthenticationLoginInfo.LoginName) + "&password=" + Uri.EscapeDataString(FormsAuthenticationLoginInfo.Password));
                _signedIn = true;
            }
            ClientObject[] pending = _pending.ToArray();
            _pending.Clear();
            // Sends one request per queued object, in queue order, where CSOM sends all queued
            // loads in a single batched request.
            foreach (ClientObject obj in pending) obj.Fill(Send(obj.Path, obj.Body));
        }

        /// <summary>GET (or POST with a form body) of &lt;site&gt;/_api/&lt;path&gt;; the answer is one form-encoded record a line.</summary>
        internal List<Dictionary<string, string>> Send(string path, string body)
        {
            var request = (HttpWebRequest) System.Net.WebRequest.Create(Url + "/_api/" + path);
            request.Credentials = AuthenticationMode == ClientAuthenticationMode.Anonymous ? null : Credentials;
            request.CookieContainer = _cookies;
            ExecutingWebRequest?.Invoke(this, new WebRequestEventArgs { WebRequestExecutor = new WebRequestExecutor { WebRequest = request } });
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var writer = new StreamWriter(request.GetRequestStream())) writer.Write(body);
            }
            using (WebResponse response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd().Split(new[] {'\n'}, StringSplitOptions.RemoveEmptyEntries)
                    .Select(line => line.Split('&').Select(pair => pair.Split('=')).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1])))
                    .ToList();
            }
        }

        public void Dispose()
        {
        }
    }

    public class ClientObject
    {
        internal string Path;
        internal string Body;

        public ClientContext Context { get; internal set; }

        public void RefreshLoad() => Context.Load(this);

        /// <summary>Sets each property named in the first record.</summary>
        internal virtual void Fill(List<Dictionary<string, string>> records)
        {
            foreach (KeyValuePair<string, string> pair in records[0])
            {
                var property = GetType().GetProperty(pair.Key);
                Type type = property?.PropertyType;
                property?.SetValue(this, type == typeof(BasePermissions) ? new BasePermissions(pair.Value)
                    : type.IsEnum ? Enum.Parse(type, pair.Value)
                    : type == typeof(Guid) ? new Guid(pair.Value)
                    : Convert.ChangeType(pair.Value, type, CultureInfo.InvariantCulture));
            }
        }
    }

    public class ClientObjectCollection<T> : ClientObject, IEnumerable<T> where T : ClientObject
    {
        private readonly List<T> _items = new List<T>();

        /// <summary>
        /// The retrievals are ignored here and every property still arrives; in CSOM, Include names
        /// the item properties to fetch.
        /// </summary>
        public ClientObjectQuery<T> Include(params Expression<Func<T, object>>[] retrievals) => new ClientObjectQuery<T> { Collection = this, Predicate = item => true };

        internal override void Fill(List<Dictionary<string, string>> records)
        {
            _items.Clear();
            foreach (Dictionary<string, string> record in records)
            {
                var item = (T) Activator.CreateInstance(typeof(T), true);
                item.Context = Context;
                item.Fill(new List<Dictionary<string, string>> {record});
                _items.Add(item);
            }
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A collection with the filter that LoadQuery applies to it.</summary>
    public class ClientObjectQuery<T> where T : ClientObject
    {
        internal ClientObjectCollection<T> Collection;
        internal Func<T, bool> Predicate;

        public ClientObjectQuery<T> Where(Expression<Func<T, bool>> predicate) => new ClientObjectQuery<T> { Collection = Collection, Predicate = predicate.Compile() };
    }

    public class Web : ClientObject
    {
        private ListCollection _lists;

        internal Web()
        {
        }

        public string Title { get; internal set; }
        public string ServerRelativeUrl { get; internal set; }
        public BasePermissions EffectiveBasePermissions { get; internal set; }
        public ListCollection Lists => _lists ?? (_lists = new ListCollection { Context = Context, Path = "web/lists" });

        /// <summary>Asks the server at once for the web holding the page.</summary>
        public static Uri WebUrlFromPageUrlDirect(ClientContext context, Uri pageFullUrl) =>
            new Uri(context.Send("weburl?page=" + Uri.EscapeDataString(pageFullUrl.ToString()), null)[0]["Url"]);
    }

    public class ListCollection : ClientObjectCollection<List>
    {
    }

    public class List : ClientObject
    {
        internal List()
        {
        }

        public Guid Id { get; internal set; }
        public string DefaultViewUrl { get; internal set; }
        public BaseType BaseType { get; internal set; }
    }
}
