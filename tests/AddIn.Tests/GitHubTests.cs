using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GenerateVisioSvg;
using Xunit;
using Settings = GenerateVisioSvg.Properties.Settings;
using Visio = Microsoft.Office.Interop.Visio;

namespace AddIn.Tests
{
    /// <summary>Publishing to a bare repository served by the GitHub stand-in on a free localhost port.</summary>
    public class GitHubTests : IDisposable
    {
        /// <summary>
        /// The server is started with this token; the failure test swaps in a different one to get
        /// the credentials error.
        /// </summary>
        private const string Token = "secret-token";
        private const string Page1 = "<svg xmlns='http://www.w3.org/2000/svg' width='100' height='50'><rect id='Box' width='40' height='20'/><text y='40'>Hello</text></svg>";
        private const string Page2 = "<svg xmlns='http://www.w3.org/2000/svg'><circle id='Dot' r='5'/></svg>";
        /// <summary>
        /// A new folder for each test object, so tests never share a repository or server data.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string _repo;
        private readonly GitHubServer.Server _server = new GitHubServer.Server();

        public GitHubTests()
        {
            // Laid out under the data folder as owner then repo.git, matching the owner/repo name
            // the tests publish to.
            _repo = Path.Combine(_data, "owner", "repo.git");
            Directory.CreateDirectory(_repo);
            // A bare repository with main as its branch name and no commits, so for-each-ref
            // prints nothing until the add-in pushes something.
            Git("init -q --bare -b main");
            int port = SharePointTests.FreePort();
            _server.Start(port, _data, Token);
            Settings.Default["GitHubApiUrl"] = $"http://localhost:{port}/";
            Settings.Default.GitHubToken = Token;
        }

        public void Dispose()
        {
            _server.Stop();
            Settings.Default.Reset();
            Directory.Delete(_data, true);
        }

        [Fact]
        public void PublishesTheDrawingAsOneCommitAfterTheReadmeAndAgainOnTop()
        {
            // As the add-in's github command: options named after the document, the dialog, then Export.
            Settings.Default.GitHubRepository = "owner/repo";
            var doc = Drawing(Page1, Page2);
            var options = new PublishOptions { FileName = Path.ChangeExtension(doc.Name, ".html") };
            var export = new ExportToGitHub(options);
            using (new Dialogs(form =>
            {
                form.AcceptButton.PerformClick();
                return true;
            }))
            {
                // Pressing the accept button is expected to make ShowOptionsForm return true.
                Assert.True(export.ShowOptionsForm());
            }

            Assert.Equal("https://owner.github.io/repo/drawing.html", export.Export(doc));
            // Two commits are expected: the readme commit titled initial commit, then the drawing
            // on top of it.
            Assert.Equal("2", Git("rev-list --count main"));
            Assert.Equal("initial commit", Git("log -1 --format=%s main~1"));
            // ls-tree lists paths in sorted order, so the array compares exactly; any extra or
            // missing file fails the test.
            Assert.Equal(new[] { "drawing.html", "readme.md", "vp/vp-style.css" }, Files());
            var html = Git("show main:drawing.html");
            Assert.Contains("<h2>Page-1</h2>", html);
            Assert.Contains("<title>Box</title>", html);
            Assert.Contains("<h2>Page-2</h2>", html);
            Assert.Contains("<title>Dot</title>", html);
            Assert.Contains("href=\"vp/vp-style.css\"", html);
            Assert.Equal(Token, Settings.Default.GitHubToken);

            // A second export must add one commit whose parent is the previous head, leaving the
            // file set unchanged.
            var first = Git("rev-parse main");
            new ExportToGitHub(options).Export(doc);
            Assert.Equal("3", Git("rev-list --count main"));
            Assert.Equal(first, Git("rev-parse main~1"));
            Assert.Equal(new[] { "drawing.html", "readme.md", "vp/vp-style.css" }, Files());
        }

        [Theory]
        [InlineData(SupportFilesOption.Deploy, "vp/", true)]
        [InlineData(SupportFilesOption.UseCDN, "https://cdn.jsdelivr.net/", false)]
        [InlineData(SupportFilesOption.None, "vp/", false)]
        public void SupportFilesChoiceSetsTheStylesheetLinkAndWhatIsUploaded(SupportFilesOption choice, string prefix, bool deployed)
        {
            var options = Options("drawing.html", choice);
            new ExportToGitHub(options).Export(Drawing(Page1));
            Assert.StartsWith(prefix, options.UrlPrefix);
            Assert.Contains($"href=\"{options.UrlPrefix}vp-style.css\"", Git("show main:drawing.html"));
            Assert.Equal(deployed, Files().Contains("vp/vp-style.css"));
        }

        [Fact]
        public void SvgGivesTheFirstPageAndEveryShapeGoesThroughTheListener()
        {
            var export = new ExportToGitHub(Options("drawing.svg", SupportFilesOption.None));
            var shapes = new List<string>();
            export.OnProcessShape += (sender, args) =>
            {
                shapes.Add(args.Shape.Name);
                args.Element.SetAttributeValue("class", "seen-" + args.Shape.ID);
            };
            Assert.Equal("https://owner.github.io/repo/drawing.svg", export.Export(Drawing(Page1, Page2)));

            // The listener sees the shapes of both pages in order, although the SVG output holds
            // only the first page, which is why Dot is absent below.
            Assert.Equal(new[] { "Box", "Sheet.2", "Dot" }, shapes);
            var svg = Git("show main:drawing.svg");
            Assert.StartsWith("<svg", svg);
            Assert.Contains("<g id=\"shape1\" class=\"seen-1\">", svg);
            Assert.Contains("<title>Sheet.2</title>", svg);
            Assert.DoesNotContain("Dot", svg);
        }

        [Fact]
        public void ProgressCountsThePagesAndTheFinishedEventSaysSuccess()
        {
            var export = new ExportToGitHub(Options("drawing.html", SupportFilesOption.Deploy));
            var progress = new List<string>();
            var events = new List<string>();
            export.OnProgress += (sender, args) => progress.Add($"{args.Progress}/{args.Total}");
            export.OnExportStarted += (sender, args) => events.Add("started");
            export.OnExportFinished += (sender, args) => events.Add("finished " + args.Success);
            export.Export(Drawing(Page1, Page2));
            // The whole sequence is compared, so an extra, missing or reordered progress report
            // fails the test.
            Assert.Equal(new[] { "0/0", "0/1", "1/2", "2/2" }, progress);
            Assert.Equal(new[] { "started", "finished True" }, events);
        }

        [Theory]
        [InlineData("owner/repo", "wrong-token", "Bad credentials")]
        [InlineData("owner-repo", Token, "{owner}/{repo}")]
        public void FailureReachesTheCallerAndTheFinishedEventSaysFalse(string repository, string token, string message)
        {
            Settings.Default.GitHubToken = token;
            var export = new ExportToGitHub(Options("drawing.html", SupportFilesOption.Deploy, repository));
            bool? success = null;
            export.OnExportFinished += (sender, args) => success = args.Success;
            // ThrowsAny accepts any exception type, and GetBaseException unwraps inner exceptions
            // so the message is read from the root cause.
            var ex = Assert.ThrowsAny<Exception>(() => export.Export(Drawing(Page1)));
            Assert.Contains(message, ex.GetBaseException().Message);
            Assert.False(success);
            // No refs at all means the failed export created no branch in the bare repository.
            Assert.Equal("", Git("for-each-ref"));
        }

        /// <summary>
        /// Sets the repository on the options, while the first test sets it through
        /// Settings.Default instead.
        /// </summary>
        private static PublishOptions Options(string fileName, SupportFilesOption supportFiles, string repository = "owner/repo")
        {
            var options = new PublishOptions { FileName = fileName, SupportFiles = supportFiles };
            options.GitHub.GitHubRepositoryName = repository;
            return options;
        }

        private Visio.Document Drawing(params string[] pages)
        {
            var doc = new Visio.Application().Documents.Add("drawing.vsdx");
            foreach (var page in pages)
            {
                // Each page goes to its own uniquely named SVG file under the data folder, so
                // Dispose removes them with it.
                var file = Path.Combine(_data, Guid.NewGuid() + ".svg");
                File.WriteAllText(file, page);
                doc.Pages.Add().Import(file);
            }
            return doc;
        }

        private string[] Files() => Git("ls-tree -r --name-only main").Split('\n');

        private string Git(string args)
        {
            // --git-dir aims every command at the bare repository whatever the working directory
            // is; only standard output is captured.
            var psi = new ProcessStartInfo("git", $"--git-dir=\"{_repo}\" {args}") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot block git
                // while the test waits for it; Trim drops the trailing newline so single values
                // compare directly.
                var output = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return output;
            }
        }
    }
}
