/*
 * Declares the payment enums used by the API models. Each member carries an EnumMember value that
 * gives its wire name, which serializers honouring that attribute read and write in place of the
 * C# member name.
 */
namespace Member.Base.Api.Models
{
    /// <summary>
    /// Explicit numbers fix each member's integer value, and None is 0, so an unset field of this
    /// type reads as None.
    /// </summary>
    public enum PaymentFlow
    {
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None = 0,
        [System.Runtime.Serialization.EnumMember(Value = "redirect")]
        Redirect = 1,
        [System.Runtime.Serialization.EnumMember(Value = "api")]
        Api = 2,
        [System.Runtime.Serialization.EnumMember(Value = "stripe")]
        Stripe = 3,
        [System.Runtime.Serialization.EnumMember(Value = "gocardless")]
        Gocardless = 4,
        [System.Runtime.Serialization.EnumMember(Value = "spreedly")]
        Spreedly = 5
    }
    
    /// <summary>
    /// Stripe and Gocardless appear in both enums with different numbers (3 and 4 in PaymentFlow, 4
    /// and 9 here), so a value cast from one enum to the other gives a different member.
    /// </summary>
    public enum PaymentProvider
    {
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None = 0,
        [System.Runtime.Serialization.EnumMember(Value = "paypal")]
        Paypal = 1,
        [System.Runtime.Serialization.EnumMember(Value = "dps")]
        Dps = 2,
        [System.Runtime.Serialization.EnumMember(Value = "paychoice")]
        PayChoice = 3,
        [System.Runtime.Serialization.EnumMember(Value = "stripe")]
        Stripe = 4,
        [System.Runtime.Serialization.EnumMember(Value = "smartpay")]
        Smartpay = 5,
        [System.Runtime.Serialization.EnumMember(Value = "apple")]
        Apple = 6,
        [System.Runtime.Serialization.EnumMember(Value = "google")]
        Google = 7,
        [System.Runtime.Serialization.EnumMember(Value = "offline")]
        Offline = 8,
        [System.Runtime.Serialization.EnumMember(Value = "gocardless")]
        Gocardless = 9,
        [System.Runtime.Serialization.EnumMember(Value = "wallet")]
        Wallet = 10,
        /// <summary>
        /// The Spreedly variants are separate members whose wire names share a spreedly_ prefix.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "spreedly_test")]
        SpreedlyTest = 11,
        [System.Runtime.Serialization.EnumMember(Value = "spreedly_globalpayments")]
        SpreedlyGlobalpayments = 12
    }
}
