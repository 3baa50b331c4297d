// Stands in for Mono.Android's Android.Content.Res.AssetManager: the app's assets, which ship in the Assets folder beside the app.
using System;
using System.IO;

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        internal AssetManager()
        {
        }

        /// <summary>
        /// fileName is the asset's path under Assets, e.g. "Sounds/Beep.mp3"; a missing asset
        /// throws, as on Android.
        /// </summary>
        public AssetFileDescriptor OpenFd(string fileName)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Assets", fileName);
            if (!File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }

            return new AssetFileDescriptor(path, fileName);
        }
    }
}
