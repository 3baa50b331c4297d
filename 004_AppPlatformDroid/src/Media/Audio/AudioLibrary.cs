/*
 * Reads music tracks from the Android media store and returns them as Song objects.
 * QuerySongsAsync creates an AudioLoader, registers it with the current activity's LoaderManager
 * and awaits the AudioLoader's task. The AudioLoader builds a CursorLoader over external audio
 * restricted to music rows. When loading finishes, it walks the cursor and completes the task with
 * each row's id, title and artist.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Views;
using Java.Interop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using App.Platform.Ioc;
using App.Platform.Media.Audio;
using Application = Android.App.Application;

namespace App.Platform.Droid.Media.Audio
{
    [Provides(typeof(IAudioLibrary))]
    public class AudioLibrary : IAudioLibrary
    {
        public async Task<IEnumerable<Song>> QuerySongsAsync()
        {
            // Each call makes a new callback object, so each call awaits its own task.
            var loader = new AudioLoader();
            // The LoaderManager keys loaders by the id 1 here, so a later call reuses a loader
            // already started under that id rather than creating a second one.
            Xamarin.Essentials.Platform.CurrentActivity.LoaderManager.InitLoader(1, null, loader);
            // This completes only when OnLoadFinished sets a result, and nothing here bounds the
            // wait.
            return await loader.Task;
        }

        public Task<IEnumerable<Artist>> QueryArtistsAsync()
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<Album>> QueryAlbumsAsync()
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<Song>> QuerySongsAsync(Album album)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<Song>> QuerySongsAsync(Playlist playlist)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<Album>> QueryAlbumsAsync(Artist artist)
        {
            throw new NotImplementedException();
        }

        public Task<IEnumerable<Playlist>> QueryPlaylistsAsync()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Derives from Java.Lang.Object so the LoaderManager can hold it as a Java callback.
        /// </summary>
        private class AudioLoader : Java.Lang.Object, LoaderManager.ILoaderCallbacks
        {
            /// <summary>
            /// Gets the return value of the callback represented as a <c>Task</c>.
            /// </summary>
            public Task<IEnumerable<Song>> Task => taskSource.Task;

            // Holds the return value.
            protected TaskCompletionSource<IEnumerable<Song>> taskSource = new TaskCompletionSource<IEnumerable<Song>>();

            /// <summary>
            /// The id and args are not used, so every load runs the same query.
            /// </summary>
            public Loader OnCreateLoader(int id, Bundle args)
            {
                // Keeps only rows whose is-music flag is nonzero.
                var selection = MediaStore.Audio.Media.InterfaceConsts.IsMusic + " != 0";
                // Any column read in OnLoadFinished must be listed here, or GetColumnIndex returns
                // -1 for it.
                var projection = new string[] { "_id", MediaStore.Audio.Media.InterfaceConsts.Artist, MediaStore.Audio.Media.InterfaceConsts.Title, MediaStore.Audio.Media.InterfaceConsts.DisplayName, MediaStore.Audio.Media.InterfaceConsts.Duration };
                // Null selection arguments and null sort order, so rows come in the provider's
                // default order.
                return new CursorLoader(Xamarin.Essentials.Platform.CurrentActivity, MediaStore.Audio.Media.ExternalContentUri, projection, selection, null, null);
            }

            public void OnLoadFinished(Loader loader, Java.Lang.Object data)
            {
                // Return an empty list if data is null.
                if (data is null)
                {
                    taskSource.SetResult(new List<Song> { });
                    return;
                }

                // Once a result is set, later deliveries to this callback are ignored.
                if (taskSource.Task.IsCompleted) return;

                var cursor = data.JavaCast<ICursor>();
                if (cursor is null)
                {
                    taskSource.SetResult(new List<Song> { });
                    return;
                }

                // MoveToFirst returns false for a cursor with no rows, which gives an empty list.
                if (cursor.MoveToFirst())
                {
                    var songs = new List<Song>();
                    do
                    {
                        // The integer _id is stored as a string, and Title and Artist are copied
                        // as the cursor returns them.
                        songs.Add(new Song()
                        {
                            Id = cursor.GetInt(cursor.GetColumnIndex("_id")).ToString(),
                            Title = cursor.GetString(cursor.GetColumnIndex(MediaStore.Audio.Media.InterfaceConsts.Title)),
                            Artist = cursor.GetString(cursor.GetColumnIndex(MediaStore.Audio.Media.InterfaceConsts.Artist))
                        });
                    } while (cursor.MoveToNext());

                    taskSource.SetResult(songs);
                }
                else
                {
                    taskSource.SetResult(new List<Song> { });
                }
            }

            /// <summary>
            /// No cursor reference is kept, so there is nothing to release on reset.
            /// </summary>
            public void OnLoaderReset(Loader loader)
            {
            }
        }
    }
}
