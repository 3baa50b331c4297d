/*
 * Drives a signed-in app through the ShopJobTests helpers to check which payment providers a
 * purchase offers, and how the top-up popup validates the amount. Offer replaces the server's
 * payment_providers list, so each step of the first test sees only the providers it has just set.
 * The second test opens the popup directly on the device's UI loop and then reads the order that
 * the server recorded.
 */
using System.Linq;
using App.Platform.Ioc;
using App.Platform.Services.Navigation;
using Member.Base.Popups;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// How a purchase picks its way to pay from what the server offers, and the top-up popup's
    /// amount checks before it buys.
    /// </summary>
    [Collection("App")]
    public class PurchaseHelperTests
    {
        [Fact]
        public void OfflineAndInvalidWaysAreNotOfferedAndOneLeftIsTakenWithoutAsking()
        {
            using (var app = ShopJobTests.SignIn("ben@garlezo.test", "ben-pass-2"))
            {
                // With these three offered, the top-up goes straight to the card page and shows no
                // choice list, so only one of them remains usable here.
                Offer(app, "offline", "stripe", "gocardless");
                BuyTopUp(app);
                var screen = app.WaitFor("== CreditCardPage ==");
                Assert.DoesNotContain("[choose]", screen);

                // With only offline and wallet offered, the purchase cannot start and an error
                // alert appears; OK dismisses it before the next step.
                Offer(app, "offline", "wallet");
                BuyTopUp(app);
                app.WaitFor("The purchase could not be started. Please try again.");
                app.Run("tap OK");

                // For a subscription with card and direct debit, picking direct debit first shows
                // its terms, because Offer gives gocardless a tos text.
                Offer(app, "stripe", "gocardless");
                ShopJobTests.OpenPackage(app, "Class passes", "Monthly Unlimited");
                app.Run("tap Subscribe");
                app.Run("tap CONFIRM");
                app.Run("tap Pay by direct debit");
                app.WaitFor("<I AGREE> <Cancel>");
                // Cancelling the terms goes back to the package page with Subscribe still shown;
                // it does not reopen a choice that lists direct debit.
                screen = app.Run("tap Cancel");
                Assert.DoesNotContain("[choose] GoCardless", screen);
                Assert.Contains("<Subscribe>", screen);
            }
        }

        [Fact]
        public void TopUpPopupBuysWholeAmountsFromTheMinimumUp()
        {
            using (var app = ShopJobTests.SignIn("anna@garlezo.test", "anna-pass-1"))
            {
                // Built and shown on the device's UI loop over the navigation service's top page;
                // the task returned by Show is discarded.
                app.Device.Loop.Invoke(() => { _ = new TopUpPopup().Show(Resolver.Resolve<INavigationService>().TopPage); });
                var screen = app.WaitFor("TOP UP YOUR Garlezo Wallet");
                Assert.Contains("Your current balance is €40.00", screen);
                // Confirming with the entry left as it opened gives no minimum error.
                Assert.DoesNotContain("Amount below minimum", app.Run("tap CONFIRM"));

                // 29 is under the minimum, 30.50 is not a whole amount and "thirty" is not a
                // number; each one gets the same rejection.
                foreach (var amount in new[] { "29", "30.50", "thirty" })
                {
                    app.Run($"type AmountEntry {amount}");
                    Assert.Contains("Amount below minimum", app.Run("tap CONFIRM"));
                }

                // 30 passes, so the minimum is inclusive, and the flow moves on to choosing how to
                // pay.
                app.Run("type AmountEntry 30");
                app.Run("tap CONFIRM");
                app.WaitFor("[choose] Choose how to pay");
                // The last order has a single line: 30 units of TopupProduct with an amount of
                // 3000, so the amount is kept in hundredths.
                var line = app.Server.State.Rows("orders").Last()["lines"].Single();
                Assert.Equal(("TopupProduct", 30L, 3000L), ((string)line["product_type"], (long)line["quantity"], (long)line["amount"]));
            }
        }

        private static void Offer(RunningApp app, params string[] providers)
        {
            // Each provider becomes an entry whose flow is "api" for wallet and offline and the
            // provider's own name otherwise; only gocardless gets a terms text.
            app.Server.State.Data["payment_providers"] = new JArray(providers.Select(p => new JObject
            {
                ["flow"] = p == "wallet" || p == "offline" ? "api" : p, ["payment_provider"] = p, ["tos"] = p == "gocardless" ? "Direct Debit Guarantee" : null
            }));
        }

        private static void BuyTopUp(RunningApp app)
        {
            ShopJobTests.OpenPackage(app, "Top up Garlezo Wallet", "Wallet top-up");
            app.Run("tap Buy");
        }
    }
}
