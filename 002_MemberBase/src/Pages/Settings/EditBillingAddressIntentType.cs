/*
 * Separates billing address edits from shipping address edits, with None as the default.
 */
namespace Member.Base.Pages.Settings
{
    public enum EditBillingAddressIntentType
    {
        None,
        Billing,
        Shipping,
    }
}
