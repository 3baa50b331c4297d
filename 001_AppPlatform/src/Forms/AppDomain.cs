using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace App.Platform.Forms
{
    /// <summary>
    /// The application's assemblies: AppAssembly holds the running app's Application class,
    /// BaseAssembly the class that derives directly from App.Platform's Application.
    /// </summary>
    public class AppDomain
    {
        public Assembly AppAssembly => Xamarin.Forms.Application.Current.GetType().Assembly;

        public Assembly BaseAssembly
        {
            get
            {
                var type = Xamarin.Forms.Application.Current.GetType();
                while (type.BaseType != typeof(Application))
                    type = type.BaseType;
                return type.Assembly;
            }
        }

        /// <summary>
        /// The project's assemblies: the core API models, App.Platform and every loaded assembly
        /// that references App.Platform, each after the ones it references, so that an app's own
        /// registrations come after those of the parts it builds on.
        /// </summary>
        public IEnumerable<Assembly> AppAssemblies
        {
            get
            {
                var platform = typeof(Application).Assembly;
                var name = platform.GetName().Name;
                var assemblies = System.AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == name))
                    .Prepend(platform)
                    .Prepend(typeof(Brasalia.Core.Api.ResponseMessage).Assembly)
                    .ToList();
                var depths = new Dictionary<string, int>();
                int Depth(Assembly assembly)
                {
                    var key = assembly.GetName().Name;
                    if (!depths.TryGetValue(key, out var depth))
                    {
                        depth = 1 + assembly.GetReferencedAssemblies()
                            .Select(r => assemblies.FirstOrDefault(a => a.GetName().Name == r.Name))
                            .Where(a => a != null)
                            .Select(Depth)
                            .DefaultIfEmpty(0)
                            .Max();
                        depths[key] = depth;
                    }
                    return depth;
                }
                return assemblies.OrderBy(Depth).ToList();
            }
        }
    }
}
