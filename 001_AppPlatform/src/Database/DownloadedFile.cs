/*
 * Plain record that pairs a download URL with a local path and a progress value.
 */
using System;

namespace App.Platform.Database {
    public class DownloadedFile {
        public string Url { get; set; }
        public string Path { get; set; }
        public double Progress { get; set; }
    }
}
