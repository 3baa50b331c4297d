// Stands in for Mono.Android's Android.Content.Res.AssetFileDescriptor: an opened asset or content file; here the file on this machine that it reads.
namespace Android.Content.Res
{
    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(string path, string name)
        {
            Path = path;
            Name = name;
        }

        /// <summary>
        /// The file on this machine.
        /// </summary>
        internal string Path { get; }

        /// <summary>
        /// What the file is to the app: the asset's name, or the song's file name.
        /// </summary>
        internal string Name { get; }

        /// <summary>
        /// The file is read by its path when it is used, so nothing is held open to close.
        /// </summary>
        public void Close()
        {
        }
    }
}
