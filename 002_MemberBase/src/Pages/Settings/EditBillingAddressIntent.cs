using App.Platform.Forms.Pages;

namespace Member.Base.Pages.Settings
{
    /// <summary>
    /// Tells SettingsEditBillingAddressPage which address to edit.
    /// </summary>
    public class EditBillingAddressIntent : EmptyIntent
    {
        public EditBillingAddressIntentType Type { get; set; }
    }
}
