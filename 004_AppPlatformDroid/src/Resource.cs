using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Android.Views;
using AResources = Android.Content.Res.Resources;

namespace App.Platform.Droid
{
    /// <summary>
    /// The ids of this library's Android resources. The nested classes (Id, Layout, Style, ...)
    /// are made from Resources/ by aapt at build time.
    /// </summary>
    public partial class Resource
    {
        /// <summary>
        /// Runs when the library loads: enters each id under the app's package, as Android merges
        /// a library's resources into the app's, and lets each layout be inflated from its file,
        /// which ships beside the library.
        /// </summary>
        [ModuleInitializer]
        [SuppressMessage("Usage", "CA2255", Justification = "Android enters a library's resources when the app starts; this is the earliest point for a library.")]
        internal static void Register()
        {
            var package = Assembly.GetEntryAssembly()?.GetName().Name;
            foreach (var type in typeof(Resource).GetNestedTypes())
            {
                var kind = type.Name.ToLowerInvariant();
                foreach (var field in type.GetFields())
                {
                    var id = (int) field.GetValue(null);
                    AResources.Identifiers[$"{package}:{kind}/{field.Name}"] = id;
                    if (kind == "layout")
                    {
                        var file = Path.Combine(AppContext.BaseDirectory, "Resources", "layout", field.Name + ".xml");
                        AResources.Layouts[id] = context =>
                        {
                            using (var parser = XmlReader.Create(file))
                            {
                                return LayoutInflater.From(context).Inflate(parser, null);
                            }
                        };
                    }
                }
            }
        }
    }
}
