using System.Threading.Tasks;

namespace App.Platform.Media
{
    /// <summary>
    /// Returns a new file path; use that path, not the input path, afterwards.
    /// </summary>
    public interface INormalizeImageOrientation
    {
        /// <summary>Rotate image by not specifying the orientation of the metadata EXIF files</summary>
        /// <returns>New image file path</returns>
        /// <param name="fullpath">Full path image file (include extension)</param>
        /// <example>INormalizeImageOrientation.NormalizeImage("/mnt/sdcard/DCIM/Camera/IMG_xxx.jpg")</example>
        Task<string> NormalizeImage(string fullpath);
    }
}
