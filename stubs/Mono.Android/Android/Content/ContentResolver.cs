// Stands in for Mono.Android's Android.Content.ContentResolver: the device's content providers, of which only the media store has rows: the audio files in the device's music folder (Music under the app data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.Res;
using Android.Database;
using Android.Provider;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }

        /// <summary>
        /// Music under the app's folder; read on each query, so that a test can switch folders.
        /// </summary>
        private static string MusicFolder => Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "Music");

        /// <summary>
        /// The audio media URI answers a row for each audio file in the music folder, with the
        /// asked-for columns; the selection and order are not read. Any other URI answers an empty
        /// cursor.
        /// </summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var cursor = new MatrixCursor(projection ?? new string[0]);
            if (uri.ToString() == MediaStore.Audio.Media.ExternalContentUri.ToString())
            {
                foreach (var song in Songs())
                {
                    cursor.AddRow(projection.Select(column => song[column]).ToArray());
                }
            }

            return cursor;
        }

        /// <summary>
        /// A song's URI (the audio media URI and the song's _id) opens its file; a URI with no
        /// such song throws, as on Android.
        /// </summary>
        public AssetFileDescriptor OpenAssetFileDescriptor(Android.Net.Uri uri, string mode)
        {
            var song = Songs().FirstOrDefault(s => ContentUris.WithAppendedId(MediaStore.Audio.Media.ExternalContentUri, (int) s["_id"]).ToString() == uri.ToString());
            if (song == null)
            {
                throw new Java.IO.FileNotFoundException("No content at " + uri);
            }

            return new AssetFileDescriptor((string) song["_data"], (string) song[MediaStore.Audio.Media.InterfaceConsts.DisplayName]);
        }

        /// <summary>
        /// The media store's row of each file in the music folder that TagLib# reads as audio.
        /// The title and artist come from the file's tags, else as Android makes them: the file
        /// name and "&lt;unknown&gt;".
        /// </summary>
        private static IEnumerable<Dictionary<string, object>> Songs()
        {
            if (!Directory.Exists(MusicFolder))
            {
                yield break;
            }

            foreach (var path in Directory.GetFiles(MusicFolder).OrderBy(p => p, StringComparer.Ordinal))
            {
                TagLib.File file;
                try
                {
                    file = TagLib.File.Create(path);
                }
                catch (Exception e) when (e is TagLib.UnsupportedFormatException || e is TagLib.CorruptFileException)
                {
                    continue;
                }

                using (file)
                {
                    if (file.Properties.MediaTypes != TagLib.MediaTypes.Audio)
                    {
                        continue;
                    }

                    yield return new Dictionary<string, object>
                    {
                        ["_id"] = Id(Path.GetFileName(path)),
                        ["_data"] = path,
                        [MediaStore.Audio.Media.InterfaceConsts.Artist] = file.Tag.FirstPerformer ?? "<unknown>",
                        [MediaStore.Audio.Media.InterfaceConsts.Title] = file.Tag.Title ?? Path.GetFileNameWithoutExtension(path),
                        [MediaStore.Audio.Media.InterfaceConsts.DisplayName] = Path.GetFileName(path),
                        [MediaStore.Audio.Media.InterfaceConsts.Duration] = (long) file.Properties.Duration.TotalMilliseconds
                    };
                }
            }
        }

        /// <summary>
        /// A song's id is made from its file name (FNV-1a), so it keeps its id, and the app's
        /// saved picks stay right, while its file keeps its name.
        /// </summary>
        private static int Id(string fileName)
        {
            uint hash = 2166136261;
            foreach (var c in fileName)
            {
                hash = (hash ^ c) * 16777619;
            }

            return (int) (hash & 0x7FFFFFFF);
        }
    }
}
