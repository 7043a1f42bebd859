/*
 * Tests of the update check and the download check as EvveVan's worker and download form join them:
 * each test serves its own update XML and installer from a FeedServer on 127.0.0.1.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using EvveVan;
using Xunit;

namespace VelrelorDCEPlayer.Tests.Updates
{
    /// <summary>
    /// Tests update detection and installer verification against feeds served over loopback. Feed
    /// wraps Update fragments in an evveVan root, stores the result on this test's FeedServer and
    /// returns its address. Check then runs the same sequence as the worker: an existence check,
    /// GetLatestInfo for the application ID, and a strict version comparison against this test
    /// assembly's version. xUnit makes a new instance for each test, so each test gets a fresh
    /// server, which Dispose closes.
    /// </summary>
    public class UpdateCheckTests : IDisposable
    {
        private readonly FeedServer server = new FeedServer();

        public void Dispose()
        {
            // Closing the listener makes GetContext throw, which ends the server's background
            // thread.
            server.Dispose();
        }

        /// <summary>
        /// The application asking for updates: version 1.0.0.0 (this test assembly's)
        /// </summary>
        private sealed class TestApp : IVelrelorUpdateable
        {
            /// <summary>
            /// The feed must be an absolute address, or the Uri constructor throws.
            /// </summary>
            public TestApp(string feed) { UpdateXmlLocation = new Uri(feed); }
            public string ApplicationName { get { return "Test Player"; } }
            public string ApplicationID { get { return "TalriTo"; } }
            public Assembly ApplicationAssembly { get { return typeof(TestApp).Assembly; } }
            public Icon ApplicationIcon { get { return null; } }
            public Uri UpdateXmlLocation { get; private set; }
            public IWin32Window Context { get { return null; } }
        }

        /// <summary>
        /// EvveVan's worker and its completion: the newer update found, or null
        /// </summary>
        private static VelrelorUpdateInfo Check(IVelrelorUpdateable app)
        {
            // A feed path the server does not hold gets a 404 and ends the check here, before any
            // XML is read.
            if (VelrelorUpdateInfo.DoesFileExistsOnServer(app.UpdateXmlLocation) == false)
            {
                return null;
            }
            VelrelorUpdateInfo info = VelrelorUpdateInfo.GetLatestInfo(app.UpdateXmlLocation, app.ApplicationID);
            return info != null && info.IsVersionNewerThan(app.ApplicationAssembly.GetName().Version) ? info : null;
        }

        private static string Update(string applicationID, string version, string inner = "")
        {
            // Inner is placed into the XML unescaped, so it must already be well-formed markup.
            return "<update applicationID=\"" + applicationID + "\"><latestVersion>" + version + "</latestVersion>" + inner + "</update>";
        }

        private string Feed(string path, params string[] updates)
        {
            // Putting the same path again replaces the earlier feed on the server.
            return server.Put(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<evveVan>\n" + string.Join("\n", updates) + "\n</evveVan>");
        }

        [Fact]
        public void FindsANewerVersionWithItsInstaller()
        {
            // The "Other" entry is higher but must be ignored; only the entry with the app's ID is
            // read.
            string feed = Feed("updates.xml", Update("Other", "9.0.0.0"), Update("TalriTo", "1.2.0.5",
                "<latestVersionUrl>" + server.BaseUri + "setup.exe</latestVersionUrl><filename>setup.exe</filename><md5>0123abcd</md5>"
                + "<description><lines><line order=\"2\">Faster export - now</line><line order=\"1\">Fixes</line></lines></description>"));

            VelrelorUpdateInfo info = Check(new TestApp(feed));

            Assert.Equal(new Version(1, 2, 0, 5), info.CurrentVersion);
            Assert.Equal(server.BaseUri + "setup.exe", info.InstallerUri.AbsoluteUri);
            Assert.Equal("setup.exe", info.Filename);
            Assert.Equal("0123abcd", info.MD5);
            // Lines are sorted by their order attribute, not document order, and each ends with
            // CRLF: order 1 gives "Fixes" first.
            Assert.Equal("Fixes\r\nFaster export - now\r\n", info.Description);
        }

        [Fact]
        public void PlainDescriptionTurnsEscapedBreaksIntoLines()
        {
            // The C# "\\r\\n" puts a literal backslash-r-backslash-n into the XML, which is turned
            // into a real line break. Unlike the lines form, no trailing CRLF is added.
            string feed = Feed("updates.xml", Update("TalriTo", "1.2.0.5", "<description>Fixes\\r\\nFaster export</description>"));

            Assert.Equal("Fixes\r\nFaster export", Check(new TestApp(feed)).Description);
            // An entry with no description gives an empty string, not null.
            Assert.Equal("", Check(new TestApp(Feed("bare.xml", Update("TalriTo", "1.2.0.5")))).Description);

            VelrelorUpdateInfo info = new VelrelorUpdateInfo();
            info.Description = "Fixes\nFaster export";
            // The setter changes a lone \n to \r\n and appends a trailing CRLF.
            Assert.Equal("Fixes\r\nFaster export\r\n", info.Description);
        }

        [Fact]
        public void WorkerErrorEndsTheCheckQuietly()
        {
            // The private handler is found by name, so renaming it leaves completed null and fails
            // the test.
            MethodInfo completed = typeof(Updater.EvveVan).GetMethod("WorkerThread_RunWorkerCompleted", BindingFlags.NonPublic | BindingFlags.Instance);

            // The test passes only if the handler returns without throwing when the worker ends
            // with a WebException.
            completed.Invoke(new Updater.EvveVan(new TestApp(server.BaseUri + "updates.xml")),
                new object[] { null, new System.ComponentModel.RunWorkerCompletedEventArgs(null, new WebException("unreachable"), false) });
        }

        [Fact]
        public void NoUpdateForSameVersionMissingFeedOrOtherApplication()
        {
            Assert.Null(Check(new TestApp(server.BaseUri + "missing.xml")));
            Assert.Null(Check(new TestApp(Feed("same.xml", Update("TalriTo", "1.0.0.0")))));
            Assert.Null(Check(new TestApp(Feed("other.xml", Update("Other", "2.0.0.0")))));
        }

        [Fact]
        public void FollowsTheUpdateUrlToTheSameVersion()
        {
            string next = Feed("next.xml", Update("TalriTo", "1.1.0.0", "<filename>old.exe</filename>"), Update("TalriTo", "1.2.0.5", "<filename>next.exe</filename>"));
            string feed = Feed("updates.xml", Update("TalriTo", "1.2.0.5", "<applicationUpdateUrl>" + next + "</applicationUpdateUrl><filename>first.exe</filename>"));
            string broken = Feed("broken.xml", Update("TalriTo", "1.2.0.5", "<applicationUpdateUrl>" + server.BaseUri + "gone.xml</applicationUpdateUrl><filename>first.exe</filename>"));

            // Following applicationUpdateUrl replaces first.exe with the linked entry's next.exe.
            Assert.Equal("next.exe", Check(new TestApp(feed)).Filename);
            // When the linked feed is missing (404), the first feed's entry is kept.
            Assert.Equal("first.exe", Check(new TestApp(broken)).Filename);
        }

        [Fact]
        public void DownloadedInstallerHasTheMd5TheFeedNames()
        {
            byte[] installer = new byte[70000];
            // A fixed seed makes the installer's bytes, and so its hash, the same on every run.
            new Random(5).NextBytes(installer);
            // Lowercase hex with no dashes, the form HashFile must return for the comparison with
            // ==.
            string md5 = BitConverter.ToString(MD5.Create().ComputeHash(installer)).Replace("-", "").ToLowerInvariant();
            string url = server.Put("setup.exe", installer);
            VelrelorUpdateInfo info = Check(new TestApp(Feed("updates.xml", Update("TalriTo", "1.2.0.5",
                "<latestVersionUrl>" + url + "</latestVersionUrl><filename>setup.exe</filename><md5>" + md5 + "</md5>"))));
            // The GUID prefix keeps parallel runs from sharing a temp file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + info.Filename);
            try
            {
                new WebClient().DownloadFile(info.InstallerUri, file);
                Assert.True(VelrelorHasher.HashFile(file, VelrelorHashTypes.MD5) == info.MD5);

                // Flipping a single bit must change the hash, showing the check reads the file's
                // content.
                installer[100] ^= 1;
                File.WriteAllBytes(file, installer);
                Assert.False(VelrelorHasher.HashFile(file, VelrelorHashTypes.MD5) == info.MD5);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
