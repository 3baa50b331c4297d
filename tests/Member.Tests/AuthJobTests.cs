/*
 * End-to-end tests that drive a running app through its sign-in and account screens with typed
 * commands (wait for text, tap, type) and check what it shows. They also check the preferences it
 * keeps and the rows its server state holds afterwards. Each test starts its own RunningApp; a
 * second RunningApp built from the first plays the app's next start. Server state is changed from
 * the test thread only under a lock on that state. Output printed by the Launcher and push code is
 * caught with Captured or read from Launcher.Opened.
 */
using System;
using System.Linq;
using App.Platform.Ioc;
using App.Platform.Services.PreferenceService;
using Member.Base.Services;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// Getting started, signing in and out, the account picker, the remembered sign-in, password
    /// reset, joining, pending confirmations and the version check, as a member types them.
    /// </summary>
    [Collection("App")]
    public class AuthJobTests
    {
        /// <summary>
        /// Only submits the form and does not wait for what follows, so each caller waits for the
        /// screen it expects (home, account picker, alert or confirmation).
        /// </summary>
        private static void SignIn(RunningApp app, string email, string password)
        {
            app.WaitFor("<Get started>");
            app.Run("tap Get started");
            app.Run($"type LoginEntryId {email}");
            app.Run($"type PassEntryId {password}");
            app.Run("tap Log in");
        }

        /// <summary>
        /// Resolves the service through app.Device.Loop rather than on the test thread, then casts
        /// it to BasePreferencesService so the tests can read UserAuth, RememberMe and the other
        /// settings.
        /// </summary>
        internal static BasePreferencesService Preferences(RunningApp app)
        {
            return app.Device.Loop.Invoke(() => (BasePreferencesService)Resolver.Resolve<PreferencesService>());
        }

        [Fact]
        public void WithNoConnectionTryAgainChecksAgain()
        {
            Environment.SetEnvironmentVariable("DEVICE_OFFLINE", "1");
            try
            {
                using (var app = new RunningApp())
                {
                    app.WaitFor("<Try again>");
                    // While still offline, a tap must bring back the same Try again screen rather
                    // than moving on.
                    Assert.Contains("<Try again>", app.Run("tap Try again"));

                    Environment.SetEnvironmentVariable("DEVICE_OFFLINE", null);
                    app.Run("tap Try again");
                    app.WaitFor("<Get started>");
                }
            }
            finally
            {
                // Environment variables are process-wide, so without this reset a failed assertion
                // would leave later tests in the process offline.
                Environment.SetEnvironmentVariable("DEVICE_OFFLINE", null);
            }
        }

        [Fact]
        public void SignInSyncsTheMembersSettingsAndShowsHome()
        {
            using (var output = new Captured(Console.Out, Console.SetOut))
            using (var app = new RunningApp())
            {
                SignIn(app, "carla@garlezo.test", "carla-pass-4");

                app.WaitFor("Carla Dijk");
                var preferences = Preferences(app);
                Assert.Equal(4, preferences.UserAuth.Id);
                Assert.Equal("nl", preferences.UserLocale);
                Assert.NotNull(preferences.ClubSettings);
                Assert.True(preferences.CommitmentsAndTutorialsShown);
                // Checks that the stored remember-me token is one the server maps to the signed-in
                // member, not just any stored value.
                Assert.Equal(4, (long)app.Server.State.Member(preferences.RememberMe.BrasaliaToken)["id"]);
                // The trailing newline makes this match the whole printed line.
                Assert.Contains("[push] subscribed to user_4\n", output.Text);
            }
        }

        [Theory]
        [InlineData("anna@garlezo.test", "wrong-pass")]
        [InlineData("", "")]
        public void AWrongOrEmptySignInShowsTheInvalidLoginAlertAndStays(string email, string password)
        {
            using (var app = new RunningApp())
            {
                SignIn(app, email, password);

                app.WaitFor("[alert] Login failed");
                Assert.Contains("== LoginPage ==", app.Run("tap OK"));
                Assert.Null(Preferences(app).RememberMe);
            }
        }

        [Fact]
        public void AnEmailOfSeveralAccountsSignsInToThePickedOne()
        {
            using (var app = new RunningApp())
            {
                SignIn(app, "smit@garlezo.test", "smit-pass-5");
                // The picker lists every account under the email, so the account not chosen must
                // appear on screen along with the chosen one.
                Assert.Contains("Dana Smit", app.WaitFor("Finn Smit"));

                app.Run("tap Finn Smit");

                app.WaitFor("Finn Smit\nYour next session");
                Assert.Equal(6, Preferences(app).UserAuth.Id);
            }
        }

        [Fact]
        public void TheNextStartRestoresTheRememberedSignInAndRefreshesIt()
        {
            using (var first = new RunningApp())
            {
                SignIn(first, "anna@garlezo.test", "anna-pass-1");
                first.WaitFor("Anna Berg");
                var token = Preferences(first).RememberMe.BrasaliaToken;

                // Built from the first app and never signed in, this start can only reach the home
                // screen through the remembered sign-in. A different token that still maps to
                // member 1 shows it was refreshed.
                using (var next = new RunningApp(first))
                {
                    next.WaitFor("Anna Berg");
                    var refreshed = Preferences(next).RememberMe.BrasaliaToken;
                    Assert.NotEqual(token, refreshed);
                    Assert.Equal(1, (long)next.Server.State.Member(refreshed)["id"]);
                }
            }
        }

        [Fact]
        public void ARememberedSignInTheServerNoLongerKnowsSignsOut()
        {
            using (var first = new RunningApp())
            {
                SignIn(first, "anna@garlezo.test", "anna-pass-1");
                first.WaitFor("Anna Berg");
                // Server.State is also used while the server handles the app's requests, hence the
                // lock for the test's change.
                lock (first.Server.State)
                    first.Server.State.SignOut(Preferences(first).RememberMe.BrasaliaToken);

                using (var next = new RunningApp(first))
                {
                    // Once the server rejects the token, the next start must land on the start
                    // screen and clear RememberMe.
                    next.WaitFor("<Get started>");
                    Assert.Null(Preferences(next).RememberMe);
                }
            }
        }

        [Fact]
        public void ASignInLeftAtAConfirmationResumesByTokenOnTheNextStart()
        {
            using (var first = new RunningApp())
            {
                SignIn(first, "ben@garlezo.test", "ben-pass-2");
                first.WaitFor("== Terms and conditions ==");

                using (var next = new RunningApp(first))
                {
                    // The second start shows the same pending confirmation without a new sign-in,
                    // and accepting it empties member 2's confirmations.
                    next.WaitFor("== Terms and conditions ==");
                    next.Run("tap Accept");

                    next.WaitFor("Ben Kooi");
                    Assert.Empty(next.Server.State.Mine("confirmations", 2));
                }
            }
        }

        [Fact]
        public void ForgotPasswordAsksTheServerForTheEnteredEmail()
        {
            using (var app = new RunningApp())
            {
                app.WaitFor("<Get started>");
                app.Run("tap Get started");
                // An empty email field is caught before anything is sent. An unknown email gives
                // the failure message, and only a known email leaves exactly one password_resets
                // row, for user 1.
                Assert.Contains("Please enter your email address first.", app.Run("tap FORGOT PASSWORD?"));
                app.Run("tap OK");
                app.Run("type LoginEntryId nobody@garlezo.test");
                app.Run("tap FORGOT PASSWORD?");
                app.WaitFor("The password could not be reset.");
                app.Run("tap OK");

                app.Run("type LoginEntryId anna@garlezo.test");
                app.Run("tap FORGOT PASSWORD?");

                app.WaitFor("We have sent you an email");
                Assert.Equal(1, (long)app.Server.State.Rows("password_resets").Single()["user_id"]);
            }
        }

        [Fact]
        public void JoiningMakesAMemberWhoCanSignIn()
        {
            using (var app = new RunningApp())
            {
                app.WaitFor("<Get started>");
                app.Run("tap Get started");
                app.Run("tap JOIN THE CLUB");
                app.Run("type FirstNameEntryId Nora");
                app.Run("type SurnameEntryId Vink");
                // The first attempt reuses an email that already belongs to a member, to get the
                // in-use alert before joining with a fresh one.
                app.Run("type EmailEntryId ben@garlezo.test");
                app.Run("type PassEntryId nora-pass-8");
                app.Run("type HomeLocationPickerId Garlezo Noord");
                app.Run("tap Join");
                app.WaitFor("This email address is already in use.");
                app.Run("tap OK");

                app.Run("type EmailEntryId nora@garlezo.test");
                app.Run("tap Join");

                app.WaitFor("== JoinSuccessPage ==");
                var member = app.Server.State.Rows("members").Single(m => (string)m["email"] == "nora@garlezo.test");
                Assert.Equal("Nora Vink", (string)member["name"]);
                // Picking that location by name in the picker stores location id 2.
                Assert.Equal(2, (long)member["home_location_id"]);
                app.Run("tap Log in");
                app.Run("type LoginEntryId nora@garlezo.test");
                app.Run("type PassEntryId nora-pass-8");
                app.Run("tap Log in");
                app.WaitFor("Nora Vink");
            }
        }

        [Fact]
        public void PendingConfirmationsShowInTheAppsOrderAndAreConfirmed()
        {
            using (var app = new RunningApp())
            {
                SignIn(app, "eva@garlezo.test", "eva-temp-7");
                // The array order is the order the screens must appear, since each is waited for
                // in turn. A screen out of order would time out the wait.
                var titles = new[] { "Your home club", "Terms and conditions", "Health statement", "Induction", "Your member PIN", "Choose your password", "Fitness questionnaire" };

                foreach (var title in titles)
                {
                    var screen = app.WaitFor($"== {title} ==");
                    if (title == "Your home club")
                        app.Run("tap Garlezo Noord");
                    if (title == "Your member PIN")
                        Assert.Contains("8642", screen);
                    if (title == "Choose your password")
                    {
                        // The current password is the temporary one used to sign in; the final
                        // asserts check the server stored the new one.
                        app.Run("type CurrentPasswordEntryId eva-temp-7");
                        app.Run("type NewPasswordEntryId eva-own-7");
                        app.Run("type PasswordConfirmationEntryId eva-own-7");
                    }
                    if (title == "Fitness questionnaire")
                        app.Run("type Push-ups 25");
                    app.Run("tap Accept");
                }
                app.WaitFor("== Welcome to Garlezo ==");
                app.Run("tap Done");

                app.WaitFor("Eva Mol");
                var state = app.Server.State;
                var eva = state.Row("members", 7);
                Assert.Empty(state.Mine("confirmations", 7));
                Assert.Equal(2, (long)eva["home_location_id"]);
                Assert.Equal("eva-own-7", (string)eva["password"]);
                Assert.Equal(25, (long)state.Mine("benchmarks", 7).Single()["benchmark_values"][0]["value"]);
            }
        }

        [Fact]
        public void DecliningAConfirmationSignsOut()
        {
            using (var app = new RunningApp())
            {
                SignIn(app, "ben@garlezo.test", "ben-pass-2");
                app.WaitFor("== Terms and conditions ==");

                app.Run("tap Decline");

                app.WaitFor("<Get started>");
                Assert.Null(Preferences(app).RememberMe);
                // Declining signs out but leaves the declined confirmation on the server, still
                // pending.
                Assert.Single(app.Server.State.Mine("confirmations", 2));
            }
        }

        [Fact]
        public void SigningOutEndsTheSessionAndForgetsTheMember()
        {
            using (var output = new Captured(Console.Out, Console.SetOut))
            using (var app = new RunningApp())
            {
                SignIn(app, "anna@garlezo.test", "anna-pass-1");
                app.WaitFor("Anna Berg");
                var token = Preferences(app).RememberMe.BrasaliaToken;

                // "menu" opens the menu first, as Log out is only reachable from there.
                app.Run("menu");
                app.Run("tap Log out");

                app.WaitFor("<Get started>");
                // After sign-out the old token maps to no member, and both stored sign-in settings
                // are cleared.
                Assert.Null(app.Server.State.Member(token));
                Assert.Null(Preferences(app).RememberMe);
                Assert.Null(Preferences(app).UserAuth);
                Assert.Contains("[push] unsubscribed from user_1\n", output.Text);
            }
        }

        [Fact]
        public void ANewerVersionOnTheServerOpensTheStore()
        {
            using (var app = new RunningApp())
            {
                var android = app.Server.State.Rows("versions").First(v => (string)v["platform"] == "android");
                // The version row is changed under the state lock before the app's version check
                // runs. The alert then shows once Get started is tapped.
                lock (app.Server.State)
                    android["version"] = "1.0.1";
                app.WaitFor("<Get started>");

                app.Run("tap Get started");

                app.WaitFor("[alert] Update available");
                app.Run("tap Update");
                Assert.Contains(new Uri((string)android["url"]), Launcher.Opened);
            }
        }
    }
}
