// Stands in for Mono.Android's Java.Lang.Object: the base of every Android type; here there is no Java object behind it.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            Handle = IntPtr.Zero;
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
