/*
 * Appends a line to a log builder's Text after a newline and returns the new text; an empty Text
 * still gets a leading newline.
 */
using System;

namespace App.Platform.Extensions {
    using LoggingService = App.Platform.Services.LoggingService;

    public static class LogBuilderExtension {
        public static string Append(this LoggingService.LogBuilder builder, string append) 
            => builder.Text = builder.Text + Environment.NewLine + append;
    }
}
