// Stands in for Mono.Android's Java.IO.FileNotFoundException: thrown when an asset or a content URI has no file behind it.
using System;

namespace Java.IO
{
    public class FileNotFoundException : Exception
    {
        public FileNotFoundException(string detailMessage)
            : base(detailMessage)
        {
        }
    }
}
