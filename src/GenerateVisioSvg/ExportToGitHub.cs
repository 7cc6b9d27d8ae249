/*
 * Publishes a Visio document to a GitHub repository as one new commit on the default branch, using
 * Octokit's Git data API. Export reads the repository's default branch and, if that branch has no
 * head yet, creates a readme to give it one. It then loads the head commit and its tree. SvgExport
 * renders the document and raises OnUpload for each output file; the handler stores the bytes as a
 * blob, adds a tree entry and sets a github.io URL. Only after PublishDocument returns are the
 * tree, commit and branch update created.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net.Http;
using System.Diagnostics;


using System.Text.RegularExpressions;

using Microsoft.Office.Interop.Visio;
using Visio = Microsoft.Office.Interop.Visio;

using Octokit;


namespace GenerateVisioSvg
{
    class ExportToGitHub : BaseExport
    {
        public ExportToGitHub(IPublishOptions options) :base (options)
        {
        }

        public override string Export(Visio.Document doc)
        {
            if (doc == null) throw new System.Exception("Visio page to export is not specified");

            var gitHubOptions = Options.GitHub;
            if (gitHubOptions == null) throw new System.Exception("GitHub repository and authentication options are not specified");

            var client = new GitHubClient(new ProductHeaderValue("SvgPublish"), new Uri(Properties.Settings.Default.GitHubApiUrl));
            try
            {
                client.Credentials = new Credentials(Properties.Settings.Default.GitHubToken);

                // The pattern is unanchored, so "a/b/c" matches with owner "a" and repo "b"; only
                // text with no slash-separated pair fails.
                Match match = Regex.Match(gitHubOptions.GitHubRepositoryName, @"([^/]+)/([^/]+)");
                if (!match.Success) throw new System.Exception("GitHub repository name should be in informat {owner}/{repo}");

                var ownerName = match.Groups[1].Value;
                var repoName = match.Groups[2].Value;

                FireExportStarted(client);
                // The local choice uses "vp/", the same folder the upload handler below puts
                // system files in, so page links and uploaded paths agree.
                if (Options.SupportFiles == SupportFilesOption.UseCDN)
                {
                    Options.UrlPrefix = "https://cdn.jsdelivr.net/gh/example-owner/svgpublish-releases@1.5/dist/";
                } else
                {
                    Options.UrlPrefix = "vp/";
                }

                var repository = client.Repository.Get(ownerName, repoName).Result;
                var defaultBranch = repository.DefaultBranch;

                var headBranches = client.Repository.Branch.GetAll(ownerName, repoName).Result;
                // An empty repository has no branch heads, so there would be no head reference to
                // read below; creating a readme on the default branch gives it a first commit.
                if (!headBranches.Any(b => b.Name == defaultBranch))
                {
                    var createFileRequest = new CreateFileRequest("initial commit", "The repository initialized with SvgPublish Visio extension https://vendor.example/products/svg-publish/", defaultBranch);
                    var result = client.Repository.Content.CreateFile(ownerName, repoName, "readme.md", createFileRequest).Result;
                }

                var reference = client.Git.Reference.Get(ownerName, repoName, @"heads/" + defaultBranch).Result;
                var baseCommit = client.Git.Commit.Get(ownerName, repoName, reference.Object.Sha).Result;
                var baseTree = client.Git.Tree.GetRecursive(ownerName, repoName, baseCommit.Tree.Sha).Result;

                // Naming the current tree as base keeps every existing file; entries added by the
                // upload handler add new paths or replace files at the same path.
                var newTree = new NewTree { BaseTree = baseCommit.Tree.Sha  };

                var publisher = new SvgExport(Options, this);
                publisher.OnProcessShape += FireProcessShape;
                publisher.OnUpload += (sender, args) =>
                {
                    // For example, a system file "x.js" is committed at "vp/x.js", while a page
                    // file keeps its own name at the repository root.
                    var fn = args.IsSystem 
                        ? @"vp/" + args.FileName
                        : args.FileName;

                    var blob = new NewBlob { Content = System.Convert.ToBase64String(args.Content), Encoding = EncodingType.Base64 };
                    var blobResult = client.Git.Blob.Create(ownerName, repoName, blob).Result;

                    newTree.Tree.Add(new NewTreeItem { Path = fn, Mode = FileMode.File, Type = TreeType.Blob, Sha = blobResult.Sha });

                    args.Url = "https://" + ownerName + ".github.io/" + repoName + "/" + fn;
                };

                gitHubOptions.TargetUrl = publisher.PublishDocument(doc, Options.FileName);
                var treeResponse = client.Git.Tree.Create(ownerName, repoName, newTree).Result;
                // The old head is the only parent, so moving the branch to this commit is a plain
                // fast-forward.
                var commit = new NewCommit($"SvgPublish {DateTime.Now}", treeResponse.Sha, reference.Object.Sha);
                var newCommit = client.Git.Commit.Create(ownerName, repoName, commit).Result;
                var updateReference = client.Git.Reference.Update(ownerName, repoName, "heads/" + defaultBranch, new ReferenceUpdate(newCommit.Sha)).Result;

                FireExportFinished(client, true);
                return gitHubOptions.TargetUrl;
            }
            catch (System.Exception ex)
            {
                // Listeners learn the export failed, and the original exception is rethrown to the
                // caller.
                Trace.TraceWarning($"Exception when exporting to github: {ex}");
                FireExportFinished(client, false);
                throw;
            }
        }

        public override string[] TargetExtensions => new string[] { @".html", @".svg" };

        /// <summary>
        /// Holds the URL stored by the last successful Export.
        /// </summary>
        public override string TargetUrl => Options.GitHub.TargetUrl;

        /// <summary>
        /// True only when the dialog closes with OK; the form is disposed in every case.
        /// </summary>
        public override bool ShowOptionsForm()
        {
            using (ExportToGitHubForm optionsForm = new ExportToGitHubForm(Options))
                return optionsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }
    }
}
