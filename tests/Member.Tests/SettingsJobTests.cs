/*
 * Runs the whole app through RunningApp's text commands (tap, type, swipe, back, menu, screen) and
 * checks both the screen and the server's member rows. Each test signs in with SignedIn, reaches a
 * settings page with Open, acts, and then waits either on screen text or on server state with
 * WaitUntil. Server rows are deep-cloned while the state is locked, so a test never holds a live
 * row the server may still write. The QR test reads the shown page on the app's UI loop, decodes
 * the rendered barcode pixels with ZXing, and verifies each member's TOTP code.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using App.Platform.Ioc;
using App.Platform.Services;
using App.Platform.Utils;
using UIConfig = Member.Base.UIConfig;
using Member.Base.Pages.Scan;
using Newtonsoft.Json.Linq;
using OtpNet;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace Member.Tests
{
    /// <summary>
    /// The settings pages, the member's QR code and the tutorial replay, as a member uses them.
    /// </summary>
    [Collection("App")]
    public class SettingsJobTests
    {
        [Fact]
        public void ProfileSavesItsFieldsAndANewLanguageReloadsHome()
        {
            using (var app = SignedIn("anna@garlezo.test", "anna-pass-1"))
            {
                // The profile page counts as loaded once the country shows, and an undeclared
                // field is expected among its values.
                var screen = Open(app, "PROFILE", "Netherlands");
                Assert.Contains("Not declared", screen);

                app.Run("type Town Utrecht");
                app.Run("tap Country");
                app.Run("tap Belgium");
                app.Run("tap Language");
                app.Run("tap Nederlands");
                app.Run("tap Save");
                app.WaitFor("Your profile has been saved.");
                app.Run("tap OK");

                // Dutch day names from .NET culture data on the Home screen confirm that Home was
                // rebuilt in the chosen language.
                var dutchDays = new CultureInfo("nl").DateTimeFormat.DayNames;
                WaitUntil(() => app.Device.Screen.Contains("== Home ==") && dutchDays.Any(app.Device.Screen.Contains));
                var anna = Member(app, 1);
                // Town, country and locale are compared at once as a tuple from member 1's server
                // row.
                Assert.Equal(("Utrecht", 2L, "nl"), ((string)anna["town"], (long)anna["country_id"], (string)anna["locale"]));
            }
        }

        [Fact]
        public void ANameTheServerRejectsShowsTheAppsTextForIt()
        {
            using (var app = SignedIn("anna@garlezo.test", "anna-pass-1"))
            {
                Open(app, "PROFILE", "Netherlands");
                // Typing no text after the field name leaves the name entry empty.
                app.Run("type Your name");

                var screen = app.Run("tap Save");

                // The app shows its own message for the rejected name, and the server row keeps
                // the old name.
                Assert.Contains("[alert] Error\nPlease enter your name.", screen);
                Assert.Equal("Anna Berg", (string)Member(app, 1)["name"]);
            }
        }

        [Fact]
        public void ShippingCanTakeTheBillingAddressAndTransactionsAreListed()
        {
            using (var app = SignedIn("anna@garlezo.test", "anna-pass-1"))
            {
                Open(app, "BILLING", "TRANSACTIONS");
                Open(app, "SHIPPING ADDRESS", "Use the billing address for shipping");

                // The switch copies the billing address into the shipping entries before anything
                // is saved.
                var screen = app.Run("tap UseBillingAsShippingLayoutSwitch");
                Assert.Contains("[EntryCellStackLayoutEntry: Keizersgracht 1]", screen);
                app.Run("tap Save");
                app.WaitFor("Your address has been saved.");
                app.Run("tap OK");

                var shipping = Member(app, 1)["shipping_address"];
                Assert.Equal(("Keizersgracht 1", "1015 AA", 1L), ((string)shipping["address_1"], (string)shipping["postcode"], (long)shipping["country_id"]));

                // Back returns to the billing page, where Open finds the TRANSACTIONS entry
                // already listed and taps it without the menu.
                app.Run("back");
                Assert.Contains("10 Class Pass", Open(app, "TRANSACTIONS", "Total:"));
            }
        }

        [Fact]
        public void APermissionSwitchIsSavedAfterItsPause()
        {
            using (var app = SignedIn("anna@garlezo.test", "anna-pass-1"))
            {
                Open(app, "PERMISSIONS", "Leo Berg can book for");

                app.Run("tap [ ] Leo Berg");

                // Right after the tap the server has no permission yet, because the switch saves
                // only after a pause; WaitUntil then polls until member 1 may book for member 3.
                Assert.Empty(Permissions(app, 1));
                WaitUntil(() => Permissions(app, 1).SequenceEqual(new[] { 3L }));
            }
        }

        [Fact]
        public void PreferencesSaveTheDefaultClub()
        {
            using (var app = SignedIn("anna@garlezo.test", "anna-pass-1"))
            {
                Open(app, "PREFERENCES", "Garlezo Centrum");

                app.Run("tap Default club");
                app.Run("tap Garlezo Noord");
                app.Run("tap Save");

                app.WaitFor("Your preferences have been saved.");
                Assert.Equal(2L, (long)Member(app, 1)["default_location_id"]);
            }
        }

        [Fact]
        public void ThePasswordChangesOnlyWithTheCurrentOneAndAMatchingRepeat()
        {
            using (var app = SignedIn("leo@garlezo.test", "leo-pass-3"))
            {
                Open(app, "CHANGE PASSWORD", "Repeat new password");

                // Each refused attempt must leave the stored password unchanged, which is checked
                // before the valid change.
                Assert.Contains("The current password is incorrect.", ChangePassword(app, "wrong-pass", "leo-pass-new", "leo-pass-new"));
                Assert.Contains("The new password is too short.", ChangePassword(app, "leo-pass-3", "short", "short"));
                Assert.Contains("The new passwords do not match.", ChangePassword(app, "leo-pass-3", "leo-pass-new", "leo-pass-neu"));
                Assert.Equal("leo-pass-3", (string)Member(app, 3)["password"]);

                Assert.Contains("Your password has been changed.", ChangePassword(app, "leo-pass-3", "leo-pass-new", "leo-pass-new"));
                Assert.Equal("leo-pass-new", (string)Member(app, 3)["password"]);
            }
        }

        [Fact]
        public void TheQrCodeIsTheMembersIdAndTotpAndASwipeShowsTheLinkedMembers()
        {
            using (var app = SignedIn("anna@garlezo.test", "anna-pass-1"))
            {
                // The toolbar scan element opens the QR page, which counts as ready once its
                // refresh countdown shows.
                app.Run("tap ToolbarLayoutScanElement");
                app.WaitFor("The code refreshes in");

                var page = (GenerateQRCodePage)Shown(app);
                Assert.Equal(new[] { "Anna Berg", "Leo Berg" }, page.Clients.Select(c => c.Name));
                // Every linked member's code must pass the gate's check, not only the one on
                // screen.
                Assert.All(page.Clients, c => AssertValid(app, c.QrCodeString, c.Id));
                // The rendered image must decode to the first member's code, and after the swipe
                // to the second one's.
                Assert.Equal(page.Clients[0].QrCodeString, Scanned(app));

                Assert.Contains("Leo Berg", app.Run("swipe Anna Berg"));
                Assert.Equal(page.Clients[1].QrCodeString, Scanned(app));
            }
        }

        [Fact]
        public void TheTutorialReplaysFromSettingsWhenTheAppHasOne()
        {
            // A static tutorial set makes the tutorial entry available, and finally resets it to
            // null so later tests see an app without one.
            UIConfig.TutorialAssets = new[] { new UIConfig.TutorialImageSet { Ratio = 2, Asset = new[] { "tutorial_1" } } };
            try
            {
                using (var app = SignedIn("anna@garlezo.test", "anna-pass-1"))
                {
                    Open(app, "APP TUTORIAL", "APP TUTORIAL");
                    app.Run("tap Done");

                    Assert.Contains("== Home ==", app.WaitFor("Welcome"));
                }
            }
            finally
            {
                UIConfig.TutorialAssets = null;
            }
        }

        /// <summary>
        /// Waits for the start page, logs in and gives the first Home load a longer wait of 30; the
        /// caller owns and disposes the returned app.
        /// </summary>
        private static RunningApp SignedIn(string email, string password)
        {
            var app = new RunningApp();
            app.WaitFor("<Get started>");
            app.Run("tap Get started");
            app.Run($"type LoginEntryId {email}");
            app.Run($"type PassEntryId {password}");
            app.Run("tap Log in");
            app.WaitFor("Welcome", 30);
            return app;
        }

        /// <summary>
        /// Opens Settings and the entry there, and waits for the page to show the text.
        /// </summary>
        private static string Open(RunningApp app, string entry, string text)
        {
            // If the current screen already lists the entry as a "- " line, the trip through the
            // menu is skipped.
            if (!app.Run("screen").Contains("- " + entry))
            {
                app.Run("menu");
                app.Run("tap Settings");
            }
            app.Run($"tap {entry}");
            return app.WaitFor(text);
        }

        /// <summary>
        /// Fills the three fields, keeps the screen returned by Save, which holds the alert, and
        /// dismisses it with OK so the page is ready for the next attempt.
        /// </summary>
        private static string ChangePassword(RunningApp app, string current, string password, string repeat)
        {
            app.Run($"type Current password {current}");
            app.Run($"type New password {password}");
            app.Run($"type Repeat new password {repeat}");
            var screen = app.Run("tap Save");
            app.Run("tap OK");
            return screen;
        }

        private static JObject Member(RunningApp app, long id)
        {
            // Locking the server's state object and deep-cloning the row gives the caller a copy
            // that later server writes cannot change.
            lock (app.Server.State)
                return (JObject)app.Server.State.Row("members", id).DeepClone();
        }

        /// <summary>
        /// A missing permissions hash or book_for list yields an empty array instead of null.
        /// </summary>
        private static long[] Permissions(RunningApp app, long id) => Member(app, id)["hashed_permissions"]?["book_for"]?.Values<long>().ToArray() ?? new long[0];

        /// <summary>
        /// Polls up to 200 times at 100 ms, about 20 seconds, then asserts once more so a success
        /// that arrives on the last sleep still passes.
        /// </summary>
        private static void WaitUntil(Func<bool> done)
        {
            for (var i = 0; i < 200 && !done(); i++)
                Thread.Sleep(100);
            Assert.True(done());
        }

        private static Page Shown(RunningApp app)
        {
            // The main page is a flyout whose detail is a navigation page; its current page is
            // read on the app's loop, which owns the Forms elements.
            return app.Device.Loop.Invoke(() => ((NavigationPage)((FlyoutPage)Application.Current.MainPage).Detail).CurrentPage);
        }

        /// <summary>
        /// What a scanner at the gate reads from the code the page draws.
        /// </summary>
        private static string Scanned(RunningApp app)
        {
            var page = Shown(app);
            // The first barcode view among the page's logical descendants is located on the loop
            // thread.
            var source = app.Device.Loop.Invoke(() => Descendants(page).OfType<ZXingBarcodeImageView>().First().Source);
            using (var stream = ((StreamImageSource)source).Stream(CancellationToken.None).Result)
            using (var bitmap = SKBitmap.Decode(stream))
            {
                // Each pixel becomes its red, green and blue bytes in row order, the RGB24 layout
                // the luminance source expects; a 2×1 image gives 6 bytes.
                var pixels = bitmap.Pixels.SelectMany(p => new[] { p.Red, p.Green, p.Blue }).ToArray();
                var luminance = new RGBLuminanceSource(pixels, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.RGB24);
                return new BarcodeReaderGeneric().Decode(luminance).Text;
            }
        }

        private static System.Collections.Generic.IEnumerable<Element> Descendants(Element element)
        {
            // Depth-first: the element itself, then each logical child's descendants in turn.
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));
        }

        /// <summary>
        /// The gate's check: "{id}-{TOTP}" with the member's key (the configured key and the id)
        /// for the time now.
        /// </summary>
        private static void AssertValid(RunningApp app, string code, long id)
        {
            var key = app.Device.Loop.Invoke(() => Resolver.Resolve<IConfiguration>().AccessControlSecureKey);
            var now = DateTime.UtcNow;
            var parts = code.Split('-');
            // The id padded to ten digits, e.g. 1 becomes "0000000001", is Base32-encoded and
            // appended to the configured key, and the joined Base32 string is decoded into the
            // TOTP secret.
            var member = Base32Encoding.ToString(Encoding.ASCII.GetBytes(id.ToString("D10")));
            Assert.Equal(id.ToString(), parts[0]);
            // With 60-second steps and a window of one step each way, the code matches if it was
            // made in the previous, current or next step.
            Assert.True(new Totp(Base32Encoding.ToBytes(key + member), 60).VerifyTotp(now, parts[1], out _, new VerificationWindow(1, 1)));
        }
    }
}
