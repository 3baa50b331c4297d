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
        /// that references App.Platform.
        /// </summary>
        public IEnumerable<Assembly> AppAssemblies
        {
            get
            {
                var platform = typeof(Application).Assembly;
                var name = platform.GetName().Name;
                return System.AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == name))
                    .Prepend(platform)
                    .Prepend(typeof(Brasalia.Core.Api.ResponseMessage).Assembly)
                    .ToList();
            }
        }
    }
}
