// Stands in for Mono.Android's Java.IO.File: a path on this machine.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
