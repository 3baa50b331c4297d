// Stands in for Microsoft.AppCenter.Crashes's Crashes class: errors and crashes go to standard error with their attachments.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            Write("error", exception, properties, attachments);
        }

        /// <summary>
        /// The SDK sends a crash at the next launch with the attachments the callback gives; here
        /// it is written at once.
        /// </summary>
        internal static void ReportCrash(Exception exception)
        {
            Write("crash", exception, null, GetErrorAttachments?.Invoke(new ErrorReport()));
        }

        private static void Write(string kind, Exception exception, IDictionary<string, string> properties, IEnumerable<ErrorAttachmentLog> attachments)
        {
            var text = $"{kind}{AppCenter.Format(properties)} {exception}";
            foreach (var attachment in (attachments ?? Enumerable.Empty<ErrorAttachmentLog>()).Where(a => a != null))
            {
                text += $"\n--- {attachment.FileName}\n{attachment.Text}";
            }
            AppCenter.Write(typeof(Crashes), text);
        }
    }
}
