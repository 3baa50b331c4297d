/*
 * Runs a file download against a local test server while the app's data folder points at a fresh
 * temporary directory. It then checks the downloaded bytes and the final progress value. A second
 * downloader must load the cached file by URL after the server has lost it, while an uncached file
 * still goes to the server. Loading with clearing must drop both the cache record and the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using App.Platform.Utils;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// Files the app downloads for offline use: kept by URL across starts, and dropped on clearing.
    /// </summary>
    [Collection("App")]
    public class FileDownloaderTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ClubServer _server;

        public FileDownloaderTests()
        {
            // Binding to port 0 lets the OS pick a free loopback port, which is released again and
            // handed to the test server.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            _server = ClubServer.Start(port);
            // Points the app's data directory at the temporary folder; Dispose unsets it and
            // deletes the folder with everything downloaded into it.
            Environment.SetEnvironmentVariable("APP_DATA_DIR", _folder);
        }

        public void Dispose()
        {
            _server.Stop();
            Environment.SetEnvironmentVariable("APP_DATA_DIR", null);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task AFileIsDownloadedOnceKeptAcrossStartsAndDroppedOnClearing()
        {
            var url = _server.Url + "/media/meal-prep.pdf";
            var files = (JArray)_server.State.Data["files"];
            // The expected bytes are decoded from the same base64 record that the server serves
            // for that file name.
            var bytes = Convert.FromBase64String((string)files.Single(f => (string)f["name"] == "meal-prep.pdf")["base64"]);
            var progress = new List<double>();

            var path = await new FileDownloader().DownloadFile(url, progress.Add);
            Assert.Equal(bytes, File.ReadAllBytes(path));
            // The last progress report is 1, so progress is given as a fraction of the whole.
            Assert.Equal(1, progress.Last());

            // The next start finds it without asking the server, which no longer has it.
            files.Clear();
            var restarted = new FileDownloader();
            restarted.LoadCachedFiles(false);
            Assert.Equal(path, await restarted.DownloadFile(url, null));
            // An uncached URL still goes to the server, which now answers with an HTTP error
            // because its file list was emptied.
            await Assert.ThrowsAsync<HttpRequestException>(() => restarted.DownloadFile(_server.Url + "/media/opening-hours.txt", null));

            // Passing true clears the cache: the URL no longer has a cached version and its file
            // is deleted from disk.
            restarted.LoadCachedFiles(true);
            Assert.Null(restarted.CheckCachedVersionOfFile(url));
            Assert.False(File.Exists(path));
        }
    }
}
