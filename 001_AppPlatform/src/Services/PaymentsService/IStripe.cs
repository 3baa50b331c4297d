/*
 * Turns a card number, expiry month and year, and CVC into a token string.
 */
using System.Threading.Tasks;

namespace App.Platform.Services.PaymentsService
{
    public interface IStripe
    {
        Task<string> CreatePaymentMethodToken(string cardNumber, int expiresMonth, int expiresYear, int cvc);
    }
}
