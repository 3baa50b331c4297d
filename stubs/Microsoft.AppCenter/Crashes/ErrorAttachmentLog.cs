// Stands in for Microsoft.AppCenter.Crashes's ErrorAttachmentLog: a named text attached to an error report.
namespace Microsoft.AppCenter.Crashes
{
    public class ErrorAttachmentLog
    {
        internal string FileName { get; private set; }
        internal string Text { get; private set; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName)
        {
            return new ErrorAttachmentLog { Text = text, FileName = fileName };
        }
    }
}
