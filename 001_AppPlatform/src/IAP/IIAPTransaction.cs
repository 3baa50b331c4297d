/*
 * Exposes a purchase's receipt as an untyped object, together with its vendor name.
 */
namespace App.Platform.IAP
{
    public interface IIAPTransaction
    {
        object GetReceipt();

        string Vendor { get; }
    }
}
