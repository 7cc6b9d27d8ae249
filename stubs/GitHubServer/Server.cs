// Stand-in for GitHub's REST API (/api/v3/): the calls Octokit makes for the add-in, on bare git repositories.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace GitHubServer
{
    public class Server
    {
        private HttpListener _listener;
        private string _data;
        private string _token;

        /// <summary>mono GitHubServer.exe &lt;port&gt; &lt;data folder&gt; &lt;token&gt;</summary>
        public static void Main(string[] args)
        {
            new Server().Start(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine($"GitHub API stand-in on http://localhost:{args[0]}/api/v3/, repositories in {args[1]}");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port, string dataFolder, string token)
        {
            _data = dataFolder;
            _token = token;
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

        private class Answer : Exception
        {
            public readonly int Status;
            public Answer(int status, string message) : base(message) { Status = status; }
        }

        private void Handle(HttpListenerContext ctx)
        {
            var request = ctx.Request;
            int status = 200;
            string body;
            try
            {
                // Octokit sends "Authorization: Token <token>".
                if (!(request.Headers["Authorization"] ?? "").EndsWith(" " + _token)) throw new Answer(401, "Bad credentials");
                var m = Regex.Match(request.Url.AbsolutePath, "^/api/v3/repos/([^/]+)/([^/]+)(/.*)?$");
                var dir = m.Success ? Path.Combine(_data, m.Groups[1].Value, m.Groups[2].Value + ".git") : null;
                if (dir == null || !Directory.Exists(dir)) throw new Answer(404, "Not Found");
                var json = request.HasEntityBody
                    ? XElement.Load(JsonReaderWriterFactory.CreateJsonReader(request.InputStream, XmlDictionaryReaderQuotas.Max))
                    : null;
                body = Route(new Repo(dir, m.Groups[1].Value), request.HttpMethod + " " + Uri.UnescapeDataString(m.Groups[3].Value),
                    request.QueryString["recursive"] != null, json, ref status);
            }
            catch (Answer a)
            {
                status = a.Status;
                body = Json(Obj("message", a.Message));
            }
            Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} -> {status}");
            var bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private static string Route(Repo repo, string call, bool recursive, XElement json, ref int status)
        {
            Match m;
            if (call == "GET ")
            {
                return Json(Obj("id", 1, "name", repo.Name, "full_name", repo.Owner + "/" + repo.Name, "owner", Obj("login", repo.Owner),
                    "default_branch", repo.Git(null, "symbolic-ref --short HEAD")));
            }
            if (call == "GET /branches")
            {
                return Json(repo.Lines("for-each-ref --format=\"%(refname:short) %(objectname)\" refs/heads", '\n')
                    .Select(l => l.Split(' ')).Select(b => Obj("name", b[0], "commit", Obj("sha", b[1]), "protected", false)));
            }
            if ((m = Regex.Match(call, "^PUT /contents/(.+)")).Success)
            {
                // Creates the file on the branch in one commit, on top of the branch's head if it has one.
                var branch = (string) json.Element("branch") ?? repo.Git(null, "symbolic-ref --short HEAD");
                var head = repo.Git(null, "for-each-ref --format=%(objectname) refs/heads/" + branch);
                var blob = repo.Git(Convert.FromBase64String((string) json.Element("content")), "hash-object -w --stdin");
                var tree = repo.MakeTree(head == "" ? null : head + "^{tree}", "100644 " + blob + "\t" + m.Groups[1].Value + "\n");
                // GitHub accepts an author and a committer in the request; this stub ignores them,
                // and Git names the repository owner every time.
                var commit = repo.CommitTree(tree, head == "" ? new string[0] : new[] { head }, (string) json.Element("message"));
                repo.Git(null, $"update-ref refs/heads/{branch} {commit}");
                // GitHub requires the sha of the current blob to replace an existing file and
                // answers 200 for an update. This stub ignores any sha, overwrites the path
                // without that check and always answers 201.
                status = 201;
                return Json(Obj("content", Obj("name", Path.GetFileName(m.Groups[1].Value), "path", m.Groups[1].Value, "sha", blob, "type", "file"),
                    "commit", repo.Commit(commit)));
            }
            if ((m = Regex.Match(call, "^(GET|PATCH) /git/refs?/(.+)")).Success)
            {
                // GitHub rejects a non-fast-forward update unless force is true; this stub ignores
                // force and moves the ref to any sha.
                if (m.Groups[1].Value == "PATCH") repo.Git(null, $"update-ref refs/{m.Groups[2].Value} {(string) json.Element("sha")}");
                var sha = repo.Git(null, "for-each-ref --format=%(objectname) refs/" + m.Groups[2].Value);
                if (sha == "") throw new Answer(404, "Not Found");
                return Json(Obj("ref", "refs/" + m.Groups[2].Value, "object", Obj("type", "commit", "sha", sha)));
            }
            if ((m = Regex.Match(call, "^GET /git/commits/(.+)")).Success) return Json(repo.Commit(m.Groups[1].Value));
            if ((m = Regex.Match(call, "^GET /git/trees/(.+)")).Success) return Json(repo.Tree(m.Groups[1].Value, recursive));
            status = 201;
            if (call == "POST /git/blobs")
            {
                var content = (string) json.Element("content");
                var bytes = (string) json.Element("encoding") == "base64" ? Convert.FromBase64String(content) : Encoding.UTF8.GetBytes(content);
                return Json(Obj("sha", repo.Git(bytes, "hash-object -w --stdin")));
            }
            if (call == "POST /git/trees")
            {
                // GitHub lets a tree entry give content instead of sha; this stub reads only sha
                // and ignores content.
                var entries = string.Concat(json.Element("tree").Elements().Select(i =>
                    $"{(string) i.Element("mode")} {(string) i.Element("sha")}\t{(string) i.Element("path")}\n"));
                var baseTree = (string) json.Element("base_tree");
                return Json(repo.Tree(repo.MakeTree(string.IsNullOrEmpty(baseTree) ? null : baseTree, entries), true));
            }
            if (call == "POST /git/commits")
            {
                return Json(repo.Commit(repo.CommitTree((string) json.Element("tree"),
                    json.Element("parents").Elements().Select(p => (string) p).ToArray(), (string) json.Element("message"))));
            }
            throw new Answer(404, "Not Found");
        }

        /// <summary>A bare repository, worked on through the git command.</summary>
        private class Repo
        {
            private readonly string _dir;
            public readonly string Owner;
            public string Name => Path.GetFileNameWithoutExtension(_dir);

            public Repo(string dir, string owner)
            {
                _dir = dir;
                Owner = owner;
            }

            public string Git(byte[] input, string args, string index = null)
            {
                var psi = new ProcessStartInfo("git", $"--git-dir=\"{_dir}\" {args}")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                psi.EnvironmentVariables["GIT_AUTHOR_NAME"] = psi.EnvironmentVariables["GIT_COMMITTER_NAME"] = Owner;
                psi.EnvironmentVariables["GIT_AUTHOR_EMAIL"] = psi.EnvironmentVariables["GIT_COMMITTER_EMAIL"] = Owner + "@users.noreply.localhost";
                if (index != null) psi.EnvironmentVariables["GIT_INDEX_FILE"] = index;
                using (var p = Process.Start(psi))
                {
                    if (input != null) p.StandardInput.BaseStream.Write(input, 0, input.Length);
                    p.StandardInput.Close();
                    var output = p.StandardOutput.ReadToEnd();
                    var error = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    if (p.ExitCode != 0) throw new Answer(422, "git " + args + ": " + error.Trim());
                    return output.Trim();
                }
            }

            public string[] Lines(string args, char separator) =>
                Git(null, args).Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);

            /// <summary>The base tree (or nothing) with the index-info entries added, written through a temporary index.</summary>
            public string MakeTree(string baseTree, string entries)
            {
                var index = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".index");
                try
                {
                    Git(null, baseTree == null ? "read-tree --empty" : "read-tree " + baseTree, index);
                    Git(Encoding.UTF8.GetBytes(entries), "update-index --index-info", index);
                    return Git(null, "write-tree", index);
                }
                finally
                {
                    File.Delete(index);
                }
            }

            public string CommitTree(string tree, string[] parents, string message) =>
                Git(Encoding.UTF8.GetBytes(message), "commit-tree " + tree + string.Concat(parents.Select(p => " -p " + p)));

            public Dictionary<string, object> Commit(string sha)
            {
                var text = Git(null, "cat-file commit " + sha);
                var headers = text.Split(new[] { "\n\n" }, 2, StringSplitOptions.None);
                var lines = headers[0].Split('\n');
                return Obj("sha", sha, "message", headers.Length > 1 ? headers[1] : "",
                    "tree", Obj("sha", lines.First(l => l.StartsWith("tree ")).Substring(5)),
                    "parents", lines.Where(l => l.StartsWith("parent ")).Select(l => Obj("sha", l.Substring(7))).ToList());
            }

            public Dictionary<string, object> Tree(string sha, bool recursive)
            {
                var items = Lines("ls-tree -z " + (recursive ? "-r -t " : "") + sha, '\0').Select(l =>
                {
                    var parts = l.Split(new[] { ' ', '\t' }, 4);
                    return Obj("mode", parts[0], "type", parts[1], "sha", parts[2], "path", parts[3]);
                });
                // GitHub sets truncated when a listing exceeds its limit; here the list is never
                // cut, and truncated is always false.
                return Obj("sha", sha, "tree", items.ToList(), "truncated", false);
            }
        }

        private static Dictionary<string, object> Obj(params object[] pairs)
        {
            var obj = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2) obj[(string) pairs[i]] = pairs[i + 1];
            return obj;
        }

        private static string Json(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return "\"" + Regex.Replace(s, "[\"\\\\\\x00-\\x1f]", c => "\\u" + ((int) c.Value[0]).ToString("x4")) + "\"";
                case bool b: return b ? "true" : "false";
                case int i: return i.ToString();
                case IDictionary<string, object> d: return "{" + string.Join(",", d.Select(p => Json(p.Key) + ":" + Json(p.Value))) + "}";
                default: return "[" + string.Join(",", ((IEnumerable) value).Cast<object>().Select(Json)) + "]";
            }
        }
    }
}
