// Stands in for Mono.Android's Android.App.Application: the app's process-wide object; the last one made is the application context.
using System;
using Android.Runtime;

namespace Android.App
{
    public class Application : global::Android.Content.Context
    {
        private static Application current;

        public Application()
        {
            current = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            current = this;
        }

        public static global::Android.Content.Context Context => current ?? new Application();

        public virtual void OnCreate()
        {
        }
    }
}
