// Stands in for Mono.Android's Java.Interop.JavaObjectExtensions: JavaCast, which views a Java object as one of its interfaces.
namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        /// <summary>
        /// Here every Java object is the managed object itself, so the cast is a plain one; an
        /// object that does not implement TResult throws InvalidCastException, as on Android.
        /// </summary>
        public static TResult JavaCast<TResult>(this Java.Lang.Object instance)
            where TResult : class
        {
            return instance == null ? null : (TResult) (object) instance;
        }
    }
}
