/*
 * Reports simulator status, language, safe-area insets, a device id and a font size scale.
 */
using Xamarin.Forms;

namespace App.Platform.Utils {
    public interface IDevice {
        bool IsSimulator();

        string Language { get; }
        Thickness SafeArea { get; }

        string Id { get; }

        float FontSizeFactor { get; }
    }
}
