/*
 * Supplies localized strings for the preview page, a price pattern and music screens, plus the
 * current language code.
 */
namespace App.Platform.Utils
{
    public interface ILocalization
    {
        string CurrentLanguageCode { get; }

        PreviewPageLocalization PreviewPage { get; set; }

        string PriceCurrencyValuePattern { get; set; }

        string SearchMusic { get; set; }

        /// <summary>
        /// Done and ModifyMusic are read-only, unlike the settable strings around them.
        /// </summary>
        string Done { get; }
        string ModifyMusic { get; }

        string NoSongsSelected { get; set; }
    }
}
