// Stands in for Mono.Android's Android.Content.Loader (with AsyncTaskLoader's LoadInBackground): loads data for a LoaderManager.
namespace Android.Content
{
    public abstract class Loader : Java.Lang.Object
    {
        protected Loader(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public abstract Java.Lang.Object LoadInBackground();
    }
}
