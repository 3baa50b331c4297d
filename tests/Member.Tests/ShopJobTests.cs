/*
 * Each test signs in on a fresh RunningApp, walks the shop's screens with text commands, and
 * checks the screen and the club server's rows. Some tests set server flags or row values between
 * steps to choose whether a payment succeeds or fails. Those rows are the live objects the server
 * answers from, so a change takes effect at the next request. SignIn, OpenPackage, TypeCard and
 * FinishWebFlow are internal, so other test classes can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// The shop's jobs as a member does them on the text screen: memberships for sale, buying
    /// with a promo code and the choice of payment, paying by card, wallet, Spreedly and direct
    /// debit, topping up the wallet, the wallet's settings and the memberships the member holds.
    /// </summary>
    [Collection("App")]
    public class ShopJobTests
    {
        [Fact]
        public void ShopListsPackagesFromHomeOrByCategoryAndAHeldPackageOpensMyMemberships()
        {
            var button = new JObject { ["button"] = "right_button", ["section"] = "products", ["title"] = "All memberships" };
            // The second home button is replaced before sign-in, so the home screen shows a "All
            // memberships" button that opens the whole product list.
            using (var app = SignIn("anna@garlezo.test", "anna-pass-1", state => state.Data["mobile_application"]["buttons"][1] = button))
            {
                app.Run("tap All memberships");
                app.WaitFor("- PT Session");
                // The member already holds "10 Class Pass", so tapping it opens My memberships
                // with its usage (8/10) instead of the product page.
                app.Run("tap 10 Class Pass");
                Assert.Contains("8/10", app.WaitFor("- 10 Class Pass"));
                Assert.Contains("== My memberships ==", app.Run("screen"));
                app.Run("back");

                app.Run("type Search memberships monthly");
                // Searching is slower than a screen read, so this polls for up to 10 seconds until
                // the PT Session row is gone.
                Assert.True(SpinWait.SpinUntil(() => !app.Run("screen").Contains("- PT Session"), 10000));
                app.Run("tap Monthly Unlimited");
                var screen = app.WaitFor("<Subscribe>");
                Assert.Contains("Valid for: 30 day(s)", screen);
                Assert.Contains("€49.00", screen);

                app.Run("menu");
                app.Run("tap Memberships");
                app.Run("tap Personal training");
                screen = app.WaitFor("- PT Session");
                // The category screen lists only that category's packages.
                Assert.DoesNotContain("10 Class Pass", screen);
            }
        }

        [Fact]
        public void BuyingTakesAPromoCodeAndOffersTheValidWaysToPay()
        {
            using (var app = SignIn("ben@garlezo.test", "ben-pass-2"))
            {
                OpenPackage(app, "Class passes", "10 Class Pass");
                app.Run("tap Buy");
                app.Run("type PromocodeEntry SPRING");
                app.Run("tap APPLY");
                // An unknown code leaves the price at €90.00. "welcome10" cuts it by a tenth: 9000
                // - 900 = 8100 cents, shown as €81.00.
                Assert.Contains("€90.00", app.WaitFor("Promo code invalid or has expired"));
                app.Run("type PromocodeEntry welcome10");
                app.Run("tap APPLY");
                Assert.Contains("€81.00", app.WaitFor("Promo code applied!"));
                app.Run("tap CONFIRM");

                var screen = app.WaitFor("[choose] Choose how to pay");
                Assert.Contains("<Pay by card (Stripe)> <Pay by card (Globalpayments)> <Cancel>", screen);
                // Confirming creates a pending order for member 2 at the discounted total of 8100
                // cents.
                var order = app.Server.State.Rows("orders").Last();
                Assert.Equal(("pending", 2L, 8100L), ((string)order["status"], (long)order["user_id"], (long)order["total"]));
            }
        }

        [Fact]
        public void CardIsDeclinedUntilTheBillingServicePaysThenSavedAndAnotherCardPassesThreeDSecure()
        {
            using (var app = SignIn("ben@garlezo.test", "ben-pass-2"))
            {
                OpenPackage(app, "Class passes", "10 Class Pass");
                app.Run("tap Buy");
                app.Run("tap CONFIRM");
                app.Run("tap Pay by card (Stripe)");
                TypeCard(app, "4242 4242 4242 4242");
                app.Run("tap Pay");
                // With StripePays still false, the server declines the card payment. Setting the
                // flag lets the same Pay succeed without entering the card again.
                app.WaitFor("The payment could not be completed. Please try again.");
                app.Run("tap OK");

                app.Server.State.StripePays = true;
                app.Run("tap Pay");
                app.WaitFor("Your purchase is complete.");
                app.Run("tap OK");
                app.WaitFor("== Class passes ==");
                // The paid card is saved on member 2's profile, and its last four digits are
                // offered on the next purchase.
                Assert.Equal("Visa 4242", (string)app.Server.State.Row("members", 2)["credit_card"]["title"]);
                Assert.Equal(new long[] { 1 }, Held(app, 2));

                app.Run("menu");
                app.Run("tap Personal training");
                app.WaitFor("- PT Session");
                app.Run("tap PT Session");
                app.Run("tap Buy");
                app.Run("tap CONFIRM");
                app.Run("tap Pay by card (Stripe)");
                Assert.Contains("[CardNumber4: 4242]", app.WaitFor("<Pay>"));
                app.Run("tap EditCardButton");
                app.Run("tap Yes");
                // Replacing the saved card sends the app to a web page, which FinishWebFlow
                // completes before the purchase goes through. Member 2 then holds packages 1 and
                // 3.
                TypeCard(app, "4000 0027 6000 3184");
                app.Run("tap Update card");
                FinishWebFlow(app, "action=complete");
                app.WaitFor("Your purchase is complete.");
                Assert.Equal(new long[] { 1, 3 }, Held(app, 2));
            }
        }

        [Fact]
        public void WalletBuysWhatItsBalanceCoversAndTheServerDecides()
        {
            using (var app = SignIn("anna@garlezo.test", "anna-pass-1"))
            {
                OpenPackage(app, "Personal training", "PT Session");
                app.WaitFor("[alert] Not enough balance");
                app.Run("tap Top up");
                Assert.Contains("- Top-up 50 plus 5 bonus", app.WaitFor("== Top-ups =="));

                // This JObject is the server's live balance row. Setting 6000 lets the package
                // page open without the "Not enough balance" alert.
                var balance = app.Server.State.Row("members", 1)["wallet_balance"];
                balance["amount"] = 6000;
                OpenPackage(app, "Personal training", "PT Session");
                // Lowered to 5000 before checkout, so the summary shows €50.00 now and €-5.00
                // after the €55.00 price, and the server refuses the wallet payment.
                balance["amount"] = 5000;
                app.Run("tap Buy");
                app.Run("tap CONFIRM");
                var screen = app.WaitFor("Balance after purchase");
                Assert.Contains("€50.00", screen);
                Assert.Contains("€-5.00", screen);
                app.Run("tap Pay");
                app.WaitFor("The payment from your wallet could not be completed.");
                app.Run("tap OK");

                // At 6000 the same Pay succeeds: 6000 - 5500 leaves 500 cents.
                balance["amount"] = 6000;
                app.Run("tap Pay");
                app.WaitFor("Your purchase is complete.");
                Assert.Equal(500, (long)balance["amount"]);
                Assert.Equal(new long[] { 3 }, Held(app, 1));
            }
        }

        [Fact]
        public void DirectDebitAndSpreedlyFinishInTheAppThroughTheirWebFlows()
        {
            using (var app = SignIn("ben@garlezo.test", "ben-pass-2"))
            {
                // The flag is set before the existing mandate is chosen, so paying with it
                // succeeds at once.
                app.Server.State.ProvidersPay = true;
                OpenPackage(app, "Class passes", "Monthly Unlimited");
                app.Run("tap Subscribe");
                app.Run("tap CONFIRM");
                app.Run("tap Pay by direct debit");
                app.WaitFor("Direct Debit Guarantee & can be cancelled");
                app.Run("tap I AGREE");
                Assert.Contains("<ACCOUNT ENDING 4321> <NEW DIRECT DEBIT MANDATE>", app.WaitFor("[choose] GoCardless"));
                app.Run("tap ACCOUNT ENDING 4321");
                app.WaitFor("Your purchase is complete.");
                Assert.Equal(new long[] { 2 }, Held(app, 2));
            }

            using (var app = SignIn("anna@garlezo.test", "anna-pass-1"))
            {
                OpenPackage(app, "Class passes", "Monthly Unlimited");
                app.Run("tap Subscribe");
                app.Run("tap CONFIRM");
                app.Run("tap Pay by direct debit");
                app.Run("tap I AGREE");
                // Set after the mandate page is showing but before its form is posted, so the new
                // mandate's payment succeeds.
                app.Server.State.ProvidersPay = true;
                FinishWebFlow(app, "account_holder=Anna+Berg&iban=NL91ABNA0417164300");
                app.WaitFor("Your purchase is complete.");
                app.Run("tap OK");
                Assert.Equal(new long[] { 2 }, Held(app, 1));
                Assert.Equal("Account ending 4300", (string)app.Server.State.Row("members", 1)["gocardless_mandates"].Single()["title"]);

                // With the flag off, the card top-up's web flow ends in "Payment failed", and the
                // balance keeps its earlier 4000 cents.
                app.Server.State.ProvidersPay = false;
                app.Run("menu");
                app.Run("tap Top up Garlezo Wallet");
                app.WaitFor("- Top-up 50 plus 5 bonus");
                app.Run("tap Top-up 50 plus 5 bonus");
                app.Run("tap Buy");
                app.Run("tap Pay by card (Globalpayments)");
                FinishWebFlow(app, "card_number=4111111111111111&action=pay");
                app.WaitFor("[alert] Payment failed");
                Assert.Equal(4000, (long)app.Server.State.Row("members", 1)["wallet_balance"]["amount"]);
            }
        }

        [Fact]
        public void TopUpRaisesTheWalletByThePriceAndBonus()
        {
            using (var app = SignIn("anna@garlezo.test", "anna-pass-1"))
            {
                app.Server.State.StripePays = true;
                app.Run("menu");
                app.Run("tap Memberships");
                app.Run("tap Top up Garlezo Wallet");
                var screen = app.WaitFor("- Top-up 50 plus 5 bonus");
                Assert.Contains("- Wallet top-up", screen);
                app.Run("tap Top-up 50 plus 5 bonus");
                app.Run("tap Buy");
                app.Run("tap Pay by card (Stripe)");
                TypeCard(app, "5555 5555 5555 4444");
                app.Run("tap Pay");
                app.WaitFor("Your purchase is complete.");
                // Top-up of 5000 plus a 500 bonus on the 4000 cents held before: 4000 + 5500 =
                // 9500.
                Assert.Equal(9500, (long)app.Server.State.Row("members", 1)["wallet_balance"]["amount"]);
            }
        }

        [Fact]
        public void WalletSettingsShowBalanceAndExpiryAndTheSwitchTurnsTheWalletOff()
        {
            using (var app = SignIn("anna@garlezo.test", "anna-pass-1"))
            {
                var state = app.Server.State;
                // A paid top-up of 2000 is added directly on the server. Fulfil sets paid_at and
                // credits the wallet, taking it from 4000 to 6000 (€60.00).
                var topup = state.Add("orders", new JObject
                {
                    ["user_id"] = 1, ["status"] = "pending", ["total"] = 2000, ["currency_code"] = "EUR",
                    ["lines"] = new JArray { new JObject { ["product_type"] = "TopupProduct", ["product_id"] = 1, ["quantity"] = 20, ["wallet_credit"] = 2000 } }
                });
                state.Fulfil(topup, "stripe");

                app.Run("menu");
                app.Run("tap Settings");
                app.Run("tap MY GARLEZO WALLET");
                var screen = app.WaitFor("€60.00");
                // The expiry shown is twelve months after paid_at, in local time and in the
                // screen's date format.
                Assert.Contains(((DateTime)topup["paid_at"]).AddMonths(12).ToLocalTime().ToString("dd MMMM yyyy"), screen);
                Assert.Contains("[x]", screen);

                // Unticking the switch saves wallet_enabled false on the server. With the wallet
                // off, the PT Session page no longer warns about balance.
                app.Run("tap [x]");
                app.Run("back");
                app.Run("tap MY GARLEZO WALLET");
                app.WaitFor("[ ]");
                Assert.False((bool)state.Row("members", 1)["wallet_enabled"]);

                OpenPackage(app, "Personal training", "PT Session");
                Assert.DoesNotContain("Not enough balance", app.WaitFor("<Buy>"));

                // A save that fails puts the switch back to the profile's value.
                app.Run("menu");
                app.Run("tap Settings");
                app.Run("tap MY GARLEZO WALLET");
                app.WaitFor("€60.00");
                // Ending the session on the server makes the next save fail, so the ticked switch
                // returns to the unticked value held in the profile.
                state.SignOut(AuthJobTests.Preferences(app).RememberMe.BrasaliaToken);
                app.Run("tap [ ]");
                app.WaitFor("[ ]");
            }
        }

        [Fact]
        public void MyMembershipsShowActiveOrInactivePackagesAndBuyOneAgain()
        {
            using (var app = SignIn("anna@garlezo.test", "anna-pass-1"))
            {
                app.Run("menu");
                app.Run("tap Memberships");
                app.Run("tap My memberships");
                var screen = app.WaitFor("- 10 Class Pass");
                Assert.DoesNotContain("PT Session", screen);
                // ✓ switches the list to inactive packages, where PT Session shows 0/1 and the
                // active pass is gone. × switches back.
                app.Run("tap ✓");
                screen = app.WaitFor("- PT Session");
                Assert.Contains("0/1", screen);
                Assert.DoesNotContain("10 Class Pass", screen);
                app.Run("tap ×");

                app.Run("tap 10 Class Pass");
                screen = app.WaitFor("<Buy again>");
                Assert.Contains("Valid for: 90 day(s)", screen);
                app.Run("tap Buy again");
                app.Run("tap CONFIRM");
                app.WaitFor("[choose] Choose how to pay");
                var order = app.Server.State.Rows("orders").Last();
                // Buy again orders package 1 at its full 9000 cents.
                Assert.Equal((1L, 9000L), ((long)order["lines"][0]["product_id"], (long)order["total"]));
            }
        }

        /// <summary>
        /// arrange runs on the server state after start and before login. Members whose email
        /// starts with "ben" get an Accept prompt after login, which is tapped before waiting for
        /// the home screen.
        /// </summary>
        internal static RunningApp SignIn(string email, string password, Action<Server.ClubState> arrange = null)
        {
            var app = new RunningApp();
            arrange?.Invoke(app.Server.State);
            app.WaitFor("<Get started>");
            app.Run("tap Get started");
            app.Run($"type LoginEntryId {email}");
            app.Run($"type PassEntryId {password}");
            app.Run("tap Log in");
            if (email.StartsWith("ben"))
            {
                app.WaitFor("<Accept>");
                app.Run("tap Accept");
            }
            app.WaitFor("Welcome");
            return app;
        }

        /// <summary>
        /// When the open menu does not list the category, the Memberships group is opened first to
        /// reveal it.
        /// </summary>
        internal static void OpenPackage(RunningApp app, string category, string package)
        {
            app.Run("menu");
            if (!app.Run("screen").Contains(category))
            {
                app.Run("tap Memberships");
            }
            app.Run($"tap {category}");
            app.WaitFor($"- {package}");
            app.Run($"tap {package}");
        }

        internal static void TypeCard(RunningApp app, string number)
        {
            app.WaitFor("[CardNumber1:");
            // The number must have four space-separated groups, because the loop types group i
            // into field CardNumber(i+1). Expiry 12/30 and CVC 123 are fixed.
            var groups = number.Split(' ');
            for (var i = 0; i < 4; i++)
            {
                app.Run($"type CardNumber{i + 1} {groups[i]}");
            }
            app.Run("type CardExpirationMonth 12");
            app.Run("type CardExpirationYear 30");
            app.Run("type CardCVC 123");
        }

        /// <summary>
        /// Does in the showing web view's page what the member would: sends its form to the server
        /// and takes the web view to where the server sends it.
        /// </summary>
        internal static void FinishWebFlow(RunningApp app, string form)
        {
            var url = Regex.Match(app.WaitFor("(web: "), @"\(web: (\S+)\)").Groups[1].Value.Replace("http://127.0.0.1:5080", app.Server.Url);
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                var content = new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
                // Redirects are not followed, so the Location header gives the server's next
                // address. A relative one is prefixed with the device address before the web view
                // navigates there.
                var location = client.PostAsync(url, content).Result.Headers.Location.OriginalString;
                app.Run("navigate " + (location.StartsWith("/") ? "http://127.0.0.1:5080" + location : location));
            }
        }

        /// <summary>
        /// The packages sold to the client since the seed.
        /// </summary>
        private static long[] Held(RunningApp app, long clientId)
        {
            // Rows with no "day" value, for the given client, as sorted package ids.
            return app.Server.State.Rows("client_service_packages").Where(p => (long)p["client_id"] == clientId && p["day"] == null)
                .Select(p => (long)p["service_package_id"]).OrderBy(id => id).ToArray();
        }
    }
}
