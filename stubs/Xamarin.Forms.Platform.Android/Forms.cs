// Stands in for Xamarin.Forms.Platform.Android's Forms class: sets Xamarin.Forms up for this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Runs on the main thread: its SynchronizationContext becomes the main-thread queue.
        /// Loads the activity's assemblies so that their exported renderers, effects and
        /// dependencies are registered.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            LoadReferences(activity.GetType().Assembly, new HashSet<string>());

            Device.PlatformServices = new AndroidPlatformServices(SynchronizationContext.Current);
            // A ticker left by an earlier start in this process runs on that start's main thread;
            // animations make a new one for this start.
            Ticker.SetDefault(null);
            Device.Info = new AndroidDeviceInfo(activity);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[]
            {
                typeof(ExportRendererAttribute),
                typeof(ExportCellAttribute),
                typeof(ExportImageSourceHandlerAttribute)
            });

            // As on a device, the app's own [assembly: Dependency] types are found even when
            // DependencyService was first asked before the app's assemblies were loaded.
            var register = typeof(DependencyService).GetMethod(nameof(DependencyService.Register), 1, Type.EmptyTypes);
            var dependencies = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributesData())
                .Where(d => d.AttributeType == typeof(DependencyAttribute))
                .Select(d => (Type)d.ConstructorArguments[0].Value);
            foreach (var dependency in dependencies)
                register.MakeGenericMethod(dependency).Invoke(null, null);

            IsInitialized = true;
        }

        private static void LoadReferences(Assembly assembly, HashSet<string> loaded)
        {
            foreach (var name in assembly.GetReferencedAssemblies())
            {
                if (name.Name.StartsWith("System") || !loaded.Add(name.Name))
                    continue;
                try
                {
                    LoadReferences(Assembly.Load(name), loaded);
                }
                catch (System.IO.FileNotFoundException)
                {
                }
            }
        }
    }
}
