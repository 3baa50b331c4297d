/*
 * Android application class whose exported methods let Java-side callers reach the shared Forms
 * application; three resolve it from the container and forward their string argument to it.
 */
using System;
using Android.Runtime;
using Java.Interop;
using App.Platform.Ioc;
using App.Platform.Forms;

namespace Member.Base.Android
{
    public class AndroidApplication : global::Android.App.Application
    {
        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java instance; it only passes both
        /// values to the base.
        /// </summary>
        public AndroidApplication(IntPtr handle, JniHandleOwnership jniHandleOwnership)
            : base(handle, jniHandleOwnership)
        {

        }

        public override void OnCreate()
        {
            base.OnCreate();
        }

        /// <summary>
        /// Export publishes the method to Java under the quoted name, so callers there use that
        /// name, not the C# one.
        /// </summary>
        [Export("setBaseURL")]
        public void SetBaseURL(String baseUrl)
        {
            Resolver.Resolve<global::App.Platform.Forms.Application>().BackdoorSetBaseURL(baseUrl);
        }

        [Export("setClock")]
        public void SetClock(string timeString)
        {
            Resolver.Resolve<global::App.Platform.Forms.Application>().BackdoorSetClock(timeString);
        }

        [Export("triggerOpenUrl")]
        public void TriggerOpenUrl(string url)
        {
            Resolver.Resolve<global::App.Platform.Forms.Application>().HandleUrl(url);
        }

        [Export("performSync")]
        public void PerformSync(string argument)
        {

        }
    }
}
