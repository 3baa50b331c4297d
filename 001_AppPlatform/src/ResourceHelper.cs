using System;
using System.IO;
using System.Linq;
using AppDomain = App.Platform.Forms.AppDomain;

namespace App.Platform
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Opens the embedded resource of the app's assemblies whose name is, or ends with ".",
        /// the given name (e.g. "Fonts.Bold.ttf"); null when none is.
        /// </summary>
        public static Stream LoadStreamFromResource(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            foreach (var assembly in new AppDomain().AppAssemblies.Reverse())
            {
                var resource = assembly.GetManifestResourceNames()
                    .FirstOrDefault(r => r == name || r.EndsWith("." + name, StringComparison.Ordinal));
                if (resource != null)
                    return assembly.GetManifestResourceStream(resource);
            }

            return null;
        }
    }
}
