/*
 * Tests for reading and writing the JSON settings file, the paired getter and setter helpers on
 * ConfigurationExtension, copying a folder tree, and listing and downloading an update from a
 * local HTTP service. Each test writes under its own temporary folder. The update test first
 * writes a settings object holding the local service URL, then builds UpdateAvailable with no
 * arguments and relies on it to reach that service.
 */
using Lipika.NET48.Keyboard.GUI;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using ZaldaRo.Lipika.Config;
using ZaldaRo.Word.Config;
using ZaldaRo.Word.IO;

namespace Lipika.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Each call adds a new GUID folder so tests never share files, but it only builds the
        /// path; callers create the folder themselves.
        /// </summary>
        private static string TempPath(string name)
        {
            return Path.Combine(Path.GetTempPath(), "lipika-" + Guid.NewGuid(), name);
        }

        [Fact]
        public void SettingsAreWrittenAndReadBackWithDefaultsForAMissingFile()
        {
            string file = TempPath("lipika.json");
            // Only the folder is created, not the file, so Read sees a missing file and returns
            // defaults, and Write at the end has a folder to write into.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            ConfigOption option = ConfigOption.Read(file);
            // The path passed to Read is kept on the returned option even though the file did not
            // exist, which is what lets Write save it again without a path.
            Assert.Equal(file, option.FileName);
            Assert.Equal("Local", option.LipikaBackend);
            Assert.Equal(".", option.GetSetting("CorpusLocation"));
            Assert.Equal("", option.GetSetting("Workspace"));
            Assert.False(option.GetBoolean(SettingConstant.Generative.AIEnabled));

            option.LipikaBackend = "Python";
            // A boolean setting is stored as the text "true" and parsed by GetBoolean, so the
            // value has to survive the round trip as a string.
            option.Settings[SettingConstant.Generative.AIEnabled] = "true";
            ConfigOption.Write(option);
            ConfigOption read = ConfigOption.Read(file);
            Assert.Equal("Python", read.LipikaBackend);
            Assert.True(read.GetBoolean(SettingConstant.Generative.AIEnabled));
        }

        [Fact]
        public void EachOptionsPairLandsOnTheKeyTheRestReads()
        {
            var option = new ConfigOption();
            // A new option reports this triple as its default toggle key before anything has been
            // set.
            Assert.Equal(new object[] { 117, false, false }, ConfigurationExtension.Keyboard_GetToggleKeyArray(option));

            ConfigurationExtension.WordManager_SetCorpusLocation(option, "/store");
            ConfigurationExtension.WordManager_SetWorkspace(option, "ws");
            // The backend is stored as the enum's name, so reading LipikaBackend gives back
            // "Python".
            ConfigurationExtension.SetLipikaBackend(option, LocationType.Python.ToString());
            ConfigurationExtension.SetZaldaRoServiceUrl(option, "http://localhost:8000/");
            ConfigurationExtension.SetPythonHome(option, "/usr/lib/libpython3.so");
            ConfigurationExtension.Generative_SetPressWaitMilli(option, 40);
            ConfigurationExtension.Keyboard_SetToggleKey(option, 119, true, false);

            Assert.Equal("/store", option.GetSetting("CorpusLocation"));
            Assert.Equal("ws", option.GetSetting("Workspace"));
            Assert.Equal("Python", option.LipikaBackend);
            Assert.Equal("http://localhost:8000/", option.ZaldaRoServiceUrl);
            Assert.Equal("/usr/lib/libpython3.so", option.GetSetting("PythonHome"));
            Assert.Equal(40, ConfigurationExtension.Generative_GetKeyPressWaitMilli(option));
            Assert.Equal(new object[] { 119, true, false }, ConfigurationExtension.Keyboard_GetToggleKeyArray(option));
        }

        [Fact]
        public void AFolderTreeIsCopiedOverWhatIsThere()
        {
            // The target already holds the same relative file with different text, so the copy has
            // to descend into nested folders and overwrite what is there.
            string source = TempPath("source"), target = TempPath("target");
            Directory.CreateDirectory(Path.Combine(source, "a", "b"));
            File.WriteAllText(Path.Combine(source, "a", "b", "words.txt"), "নদী");
            Directory.CreateDirectory(Path.Combine(target, "a", "b"));
            File.WriteAllText(Path.Combine(target, "a", "b", "words.txt"), "old");

            FXCOPY.COPY(source, target);
            Assert.Equal("নদী", File.ReadAllText(Path.Combine(target, "a", "b", "words.txt")));
        }

        [Fact]
        public async Task AnUpdateIsListedAndDownloadedFromTheService()
        {
            // Binding port 0 makes the system pick a free port; the listener is stopped at once so
            // HttpListener can take that port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            using var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            _ = Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    HttpListenerContext context = await server.GetContextAsync();
                    // Each request is answered with the file under the test output's "updates"
                    // folder whose name matches the request path.
                    byte[] body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "updates", context.Request.Url.AbsolutePath.TrimStart('/')));
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
            });
            ConfigOption.Write(new ConfigOption { ZaldaRoServiceUrl = url });

            var updater = new UpdateAvailable();
            var release = (await updater.GetAvailableUpdatesList()).Single();
            Assert.Equal(url + "corpus.zip", release.UpdateLink);
            // The returned value is a local file path that opens as a zip holding a single entry.
            string file = await updater.DownloadFileFromGoogleDrive(release.UpdateLink);
            using (var archive = ZipFile.OpenRead(file))
            {
                Assert.Equal("barsha.txt", archive.Entries.Single().FullName);
            }

            // A share link of the form file/d/<id>/view becomes uc?export=download&id=<id>, with
            // the id copied unchanged.
            Assert.Equal("https://drive.google.com/uc?export=download&id=1AbC-d_9", UpdateAvailable.ToDownloadLink("https://drive.google.com/file/d/1AbC-d_9/view?usp=sharing"));
        }
    }
}
