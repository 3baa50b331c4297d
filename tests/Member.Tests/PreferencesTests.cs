/*
 * Checks that BasePreferencesService keeps its values in the folder named by APP_DATA_DIR, so a
 * new instance reads back what another one wrote. It also checks that LogOut clears only the data
 * bound to the signed-in member. Each test instance gets its own random temporary folder, which is
 * set before any service is built and removed afterwards.
 */
using System;
using System.IO;
using Member.Base.Models.Settings;
using Member.Base.Services;
using Xunit;
using Auth = Member.Base.Api.Models.Serialize.User.Auth;
using Form = Member.Base.Api.Models.Serialize.Profile.Form;

namespace Member.Tests
{
    /// <summary>
    /// The member's stored session in the app data folder (Preferences and SecureStorage).
    /// </summary>
    [Collection("App")]
    public class PreferencesTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path, so each test instance has its own stored settings.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PreferencesTests()
        {
            // Must be set before any BasePreferencesService is created, because the asserts rely
            // on new instances reading from this folder.
            Environment.SetEnvironmentVariable("APP_DATA_DIR", _folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("APP_DATA_DIR", null);
            // The variable is cleared first and then the folder is deleted recursively, together
            // with whatever the service wrote into it.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void LogOutForgetsTheSignedInMemberButKeepsTheDevicesOwnSettings()
        {
            var preferences = new BasePreferencesService
            {
                RememberMe = new RememberMe { BrasaliaToken = "token-3", Login = "ann@club.test" },
                UserAuth = new Auth { Id = 3, Email = "ann@club.test" },
                CommitmentsAndTutorialsShown = true,
                UserLocale = "en-GB",
                StopwatchCountdown = true,
                RateMeSettings = new RateMeSettings { WorkoutCount = 4, NoPressed = true },
                UserProfile = new Form { Id = 3, Name = "Ann" }
            };
            // A second, fresh instance already sees the token, so the initializer wrote it to
            // storage and did not only set it on the object.
            Assert.Equal("token-3", new BasePreferencesService().RememberMe.BrasaliaToken);

            preferences.LogOut();

            // A new instance, so the checks below see what LogOut left in storage.
            var stored = new BasePreferencesService();
            Assert.Null(stored.RememberMe);
            Assert.Null(stored.UserAuth);
            Assert.False(stored.CommitmentsAndTutorialsShown);
            Assert.Null(stored.UserLocale);
            // Settings that belong to the device survive the logout: the stopwatch countdown, the
            // rate-me counters and the cached profile.
            Assert.True(stored.StopwatchCountdown);
            Assert.Equal(4, stored.RateMeSettings.WorkoutCount);
            Assert.True(stored.RateMeSettings.NoPressed);
            Assert.Equal("Ann", stored.UserProfile.Name);
        }
    }
}
