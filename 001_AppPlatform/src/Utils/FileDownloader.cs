/*
 * Keeps a cache of downloaded files under the app's cache folder, keyed by URL, and saves that map
 * as a JSON list beside them. LoadCachedFiles rebuilds the in-memory map from that index or wipes
 * the folder. CheckCachedVersionOfFile answers lookups against the map. DownloadFile streams a
 * missing file to disk, then records it and rewrites the index. Every access to the shared map
 * goes through _gate, while the HTTP transfer runs outside the lock; DownloadFileCollection chains
 * DownloadFile calls and scales their progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using App.Platform.Database;
using App.Platform.Ioc;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace App.Platform.Utils
{
    /// <summary>
    /// Downloads files into the cache folder and remembers them by URL in an index file there, so
    /// content stays available offline.
    /// </summary>
    [Provides(typeof(FileDownloader), Singleton = true)]
    public class FileDownloader
    {
        private static readonly HttpClient Client = new HttpClient();
        /// <summary>
        /// Guards _files and the index file; it is held only around map reads, updates and index
        /// writes, never across an await.
        /// </summary>
        private readonly object _gate = new object();
        private Dictionary<string, DownloadedFile> _files = new Dictionary<string, DownloadedFile>();

        private static string Folder => Path.Combine(FileSystem.CacheDirectory, "downloads");

        private static string IndexPath => Path.Combine(Folder, "index.json");

        /// <summary>
        /// Reads the index of cached files; with clear set, deletes them instead.
        /// </summary>
        public void LoadCachedFiles(bool clear)
        {
            lock (_gate)
            {
                // The map is reset first, so clearing also forgets every entry held in memory.
                _files = new Dictionary<string, DownloadedFile>();
                if (clear)
                {
                    if (Directory.Exists(Folder))
                        Directory.Delete(Folder, true);
                    return;
                }

                if (File.Exists(IndexPath))
                {
                    var files = JsonConvert.DeserializeObject<List<DownloadedFile>>(File.ReadAllText(IndexPath));
                    // Entries whose file is no longer on disk are dropped while loading.
                    _files = files.Where(f => File.Exists(f.Path)).ToDictionary(f => f.Url);
                }
            }
        }

        /// <summary>
        /// The local path of a fully downloaded file, or null.
        /// </summary>
        public string CheckCachedVersionOfFile(string url)
        {
            lock (_gate)
            {
                // Needs a recorded entry, progress of at least 1 and the file still on disk; any
                // miss gives null, so the caller downloads again.
                return _files.TryGetValue(url, out var file) && file.Progress >= 1 && File.Exists(file.Path) ? file.Path : null;
            }
        }

        /// <summary>
        /// Downloads a file unless it is cached, reporting progress from 0 to 1, and returns its
        /// local path.
        /// </summary>
        public async Task<string> DownloadFile(string url, Action<double> progress)
        {
            var cached = CheckCachedVersionOfFile(url);
            if (cached != null)
            {
                progress?.Invoke(1);
                return cached;
            }

            Directory.CreateDirectory(Folder);
            // The name is the hex SHA-1 of the URL, so one URL always maps to the same file and a
            // repeated download overwrites it.
            var hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
            // The extension comes from the URL path only, so a path ending in b.pdf gives ".pdf"
            // whatever query follows.
            var path = Path.Combine(Folder, hash + Path.GetExtension(new Uri(url).AbsolutePath));

            // ResponseHeadersRead lets the body be read in chunks rather than buffered whole, so
            // progress can be reported as data arrives.
            using (var response = await Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                var length = response.Content.Headers.ContentLength;
                using (var input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var output = File.Create(path))
                {
                    var buffer = new byte[81920];
                    long total = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                        total += read;
                        // Without a positive Content-Length no intermediate progress is reported,
                        // only the final 1; with 81920 bytes expected, 40960 read gives 0.5.
                        if (length > 0)
                            progress?.Invoke((double)total / length.Value);
                    }
                }
            }

            lock (_gate)
            {
                // The entry is recorded only after the file has been written out completely,
                // always with progress 1.
                _files[url] = new DownloadedFile { Url = url, Path = path, Progress = 1 };
                // The whole map is rewritten to the index on each download.
                File.WriteAllText(IndexPath, JsonConvert.SerializeObject(_files.Values.ToList()));
            }

            progress?.Invoke(1);
            return path;
        }

        /// <summary>
        /// Downloads the files one after another; progress is the share of files done.
        /// </summary>
        public async Task DownloadFileCollection(IList<string> urls, Action<double> progress)
        {
            for (var i = 0; i < urls.Count; i++)
            {
                // Fixed per iteration so the progress callback uses this file's position.
                var done = i;
                // With 4 URLs, halfway through the third (done 2, p 0.5) reports (2 + 0.5) / 4 =
                // 0.625; an empty list reports nothing.
                await DownloadFile(urls[i], p => progress?.Invoke((done + p) / urls.Count)).ConfigureAwait(false);
            }
        }
    }
}
