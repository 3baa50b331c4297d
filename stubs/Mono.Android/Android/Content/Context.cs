// Stands in for Mono.Android's Android.Content.Context: an app's access to its resources, content and system services.
using System;
using System.Reflection;
using Android.Runtime;
using Android.Views;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";

        private static readonly Res.Resources resources = new Res.Resources();
        private static readonly ContentResolver contentResolver = new ContentResolver();
        private static readonly Res.AssetManager assets = new Res.AssetManager();

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual Res.Resources Resources => resources;

        public virtual ContentResolver ContentResolver => contentResolver;

        public virtual Res.AssetManager Assets => assets;

        /// <summary>
        /// The app's own folder: APP_DATA_DIR when set, read on each call so that a test can switch
        /// folders; else ~/.local/share/member-app. Created if missing.
        /// </summary>
        public virtual Java.IO.File FilesDir
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("APP_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                {
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "member-app");
                }

                System.IO.Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }

        /// <summary>
        /// The program that runs the app stands for the app's package.
        /// </summary>
        public virtual string PackageName => Assembly.GetEntryAssembly()?.GetName().Name;

        /// <summary>
        /// Null for a service this machine does not have, as on Android for an unknown name.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return name == LayoutInflaterService ? new LayoutInflater(this) : null;
        }
    }
}
