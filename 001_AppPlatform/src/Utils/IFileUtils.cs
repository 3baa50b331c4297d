/*
 * Wraps file access: streams, directory creation, existence checks, pattern searches with a
 * recursive variant, deletion, cache and personal folder paths, and named resources as bytes.
 */
using System.IO;

namespace App.Platform.Utils
{
    public interface IFileUtils
    {
        string CachePath { get; set; }

        Stream ReadFileAsStream(string path);

        StreamWriter GetStreamWriter(string path);

        void CreateDirectory(string path);

        bool FileExists(string path);

        string[] FindFiles(string path, string searchPattern);
        string[] FindFilesRecursive(string path, string searchPattern);

        void FileDelete(string path);

        string PersonalFolderPath { get; }

        byte[] GetResource(string name);
    }
}
