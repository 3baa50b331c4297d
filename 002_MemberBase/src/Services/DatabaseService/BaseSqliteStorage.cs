/*
 * Registers a singleton SQLite storage at schema version 1 that, when the base class runs its
 * legacy migration, copies settings from old tables into the preferences service. For each of four
 * legacy tables it checks that the table exists, reads the first row through the repository and,
 * if a row is found, writes that row or chosen fields of it to the matching preference properties.
 * A missing or empty table leaves those preferences unchanged. The pre- and post-migration hooks
 * only defer to the base class.
 */
using System.Linq;
using System.Threading.Tasks;
using Member.Base.Api.Controllers.Users;
using Member.Base.Models.Settings;
using App.Platform.Forms;
using App.Platform.Ioc;
using App.Platform.Services.DatabaseService;
using App.Platform.Services.PreferenceService;

namespace Member.Base.Services.DatabaseService
{
    [App.Platform.Ioc.Provides(typeof(ISqliteStorage), Singleton = true)]
    public class BaseSqliteStorage:SqliteStorage
    {
        readonly BasePreferencesService _preferencesService;
        IRepository _repository;

        /// <summary>
        /// Schema version that this storage reports to the base storage class.
        /// </summary>
        protected override int DatabaseVersion => 1;

        public BaseSqliteStorage(AppDomain appDomain) : base(appDomain)
        {
            // The resolved service is cast to the derived type, so construction throws
            // InvalidCastException if the registered PreferencesService is not a
            // BasePreferencesService.
            _preferencesService = (BasePreferencesService)Resolver.Resolve<PreferencesService>();
        }

        protected override async Task MigrateDataFromLegacyDb()
        {
            // The repository is resolved on each migration run rather than in the constructor, and
            // is kept in the field.
            _repository = Resolver.Resolve<IRepository>();

            // The existence check comes before any read, so a legacy table absent from this
            // database is skipped instead of queried; only the first row of each table is
            // migrated.
            if (SynchronousConnection.TableIsExist(typeof(RememberMe)))
            {
                var rememberMe = _repository.GetAll<RememberMe>().FirstOrDefault();
                if (rememberMe != null)
                {
                    _preferencesService.RememberMe = rememberMe;
                }
            }

            if (SynchronousConnection.TableIsExist(typeof(Models.Settings.Stopwatch)))
            {
                var stopwatchCountdown = _repository.GetAll<Models.Settings.Stopwatch>().FirstOrDefault();
                if (stopwatchCountdown != null)
                {
                    // Only the Countdown value of the legacy row is carried over, not the whole
                    // object.
                    _preferencesService.StopwatchCountdown = stopwatchCountdown.Countdown;
                }
            }

            if (SynchronousConnection.TableIsExist(typeof(RateMeSettings)))
            {
                var rateMeSettings = _repository.GetAll<RateMeSettings>().FirstOrDefault();
                if (rateMeSettings != null)
                {
                    _preferencesService.RateMeSettings = rateMeSettings;
                }
            }

            if (SynchronousConnection.TableIsExist(typeof(AutoLoginSettings)))
            {
                var autoLoginSettings = _repository.GetAll<AutoLoginSettings>().FirstOrDefault();
                if (autoLoginSettings != null)
                {
                    _preferencesService.UserAuth = autoLoginSettings.User;
                    _preferencesService.ClubAuth = autoLoginSettings.Club;
                    _preferencesService.ClubSettings = autoLoginSettings.ClubSettings;
                    // ToList throws if the legacy ProductTypes is null; the user, club and club
                    // settings assigned just above would then already be stored.
                    _preferencesService.ProductTypes = autoLoginSettings.ProductTypes.ToList();
                    _preferencesService.AppSettings = autoLoginSettings.AppSettings;
                    _preferencesService.ContentProviders = autoLoginSettings.ContentProviders;
                    _preferencesService.UserLocale = autoLoginSettings.UserLocale;
                    _preferencesService.CommitmentsAndTutorialsShown = autoLoginSettings.CommitmentsAndTutorialsShown;
                }
            }
        }

        protected override Task PreMigration()
        {
            return base.PreMigration();
        }

        protected override Task PostMigration()
        {
            return base.PostMigration();
        }
    }
}
