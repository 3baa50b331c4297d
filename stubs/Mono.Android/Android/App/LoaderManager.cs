// Stands in for Mono.Android's Android.App.LoaderManager: runs an activity's loaders and hands their data to the callbacks.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class LoaderManager : Java.Lang.Object
    {
        private readonly Dictionary<int, Loader> loaders = new Dictionary<int, Loader>();
        private readonly Dictionary<int, Java.Lang.Object> results = new Dictionary<int, Java.Lang.Object>();

        internal LoaderManager()
        {
        }

        /// <summary>
        /// A new id creates and runs the loader; a known id reuses the loader and its data. Either
        /// way the given callbacks receive the data, at once rather than later on the main thread.
        /// </summary>
        public Loader InitLoader(int id, Bundle args, ILoaderCallbacks callback)
        {
            if (!loaders.TryGetValue(id, out Loader loader))
            {
                loader = callback.OnCreateLoader(id, args);
                loaders[id] = loader;
                results[id] = loader.LoadInBackground();
            }

            callback.OnLoadFinished(loader, results[id]);
            return loader;
        }

        public interface ILoaderCallbacks
        {
            Loader OnCreateLoader(int id, Bundle args);

            void OnLoadFinished(Loader loader, Java.Lang.Object data);

            void OnLoaderReset(Loader loader);
        }
    }
}
