/*
 * Holds every user-facing text as a default English value in one object tree: flat properties for
 * words shared across pages, and one nested object per page or feature, built with its defaults
 * when the instance is created. Most section properties are get-only, so a section is changed by
 * overwriting its settable texts in place rather than by swapping the object. Many texts are
 * composite format patterns whose placeholders callers fill, and three sections map field names
 * such as "email" and ErrorType values to messages. The language code falls back to "en", and
 * Culture is derived from it.
 */
using System.Collections.Generic;
using System.Globalization;
using App.Platform.Utils;
using ErrorType = Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum;

namespace Member.Base
{
    /// <summary>
    /// The app's texts, in English. One instance is registered as itself and as ILocalization;
    /// the titles of some sections are replaced by the club's own at run time.
    /// </summary>
    public class Localization : ILocalization
    {
        /// <summary>
        /// Serves both as the fallback for CurrentLanguageCode and as the code of the first
        /// supported language, so the two always match.
        /// </summary>
        private const string DefaultLanguageCode = "en";

        /// <summary>
        /// Stays null until a code is set; null is what makes the getter fall back.
        /// </summary>
        private string _currentLanguageCode;

        /// <summary>
        /// The code of the language the app runs in (e.g. "en-GB"); setting null goes back to
        /// the language of these texts.
        /// </summary>
        public string CurrentLanguageCode
        {
            // Never returns null: an unset or cleared code reads as "en", so Culture always gets a
            // code.
            get => _currentLanguageCode ?? DefaultLanguageCode;
            // The value is stored as given and is not checked against SupportedLanguages; a code
            // that CultureInfo does not recognise makes the Culture getter throw
            // CultureNotFoundException.
            set => _currentLanguageCode = value;
        }

        /// <summary>
        /// Formats dates and times for the current language.
        /// </summary>
        public CultureInfo Culture => CultureInfo.GetCultureInfo(CurrentLanguageCode);

        /// <summary>
        /// The property is get-only, but the list itself can still be changed. It starts with
        /// English, whose code is taken from the constant, followed by Dutch.
        /// </summary>
        public List<Language> SupportedLanguages { get; } = new List<Language>
        {
            new Language { Code = DefaultLanguageCode, Name = "English" },
            new Language { Code = "nl", Name = "Nederlands" },
        };

        /// <summary>
        /// With the default pattern the two arguments are joined with nothing between them; a
        /// replacement pattern can swap their order or add a space.
        /// </summary>
        public string PriceCurrencyValuePattern { get; set; } = "{0}{1}";
        /// <summary>
        /// Settable, unlike Done and ModifyMusic just below, which are get-only and so always keep
        /// these defaults.
        /// </summary>
        public string SearchMusic { get; set; } = "Search music";
        public string Done { get; } = "Done";
        public string ModifyMusic { get; } = "Choose music";
        public string NoSongsSelected { get; set; } = "No songs selected";

        /// <summary>
        /// Short words shared by several pages rather than owned by one section.
        /// </summary>
        public string AllText { get; set; } = "All";
        public string MyText { get; set; } = "My";
        public string At { get; set; } = "at";
        /// <summary>
        /// Upper-case already in the default text, unlike most labels here.
        /// </summary>
        public string AppTutorial { get; set; } = "APP TUTORIAL";
        public string Cancel { get; set; } = "Cancel";

        /// <summary>
        /// Labels for booking actions and states, including the wait-list actions.
        /// </summary>
        public string Book { get; set; } = "Book";
        public string Decline { get; set; } = "Decline";
        public string LateCancel { get; set; } = "Late cancel";
        public string Join { get; set; } = "Join";
        public string Leave { get; set; } = "Leave";
        public string JoinWaitList { get; set; } = "Join wait list";
        public string LeaveWaitList { get; set; } = "Leave wait list";
        public string Full { get; set; } = "Full";
        public string WaitList { get; set; } = "Wait list";
        public string Booked { get; set; } = "Booked";
        /// <summary>
        /// {0} takes the count, so 1 gives "1 space left"; OccurrenceEmptySpacesPattern is the
        /// plural form, in which 3 gives "3 spaces left".
        /// </summary>
        public string OccurrenceEmptySpacePattern { get; set; } = "{0} space left";
        public string OccurrenceEmptySpacesPattern { get; set; } = "{0} spaces left";
        /// <summary>
        /// {0} is the position in line: 2 gives "No. 2 on wait list".
        /// </summary>
        public string OccurrenceOnWaitListPattern { get; set; } = "No. {0} on wait list";

        /// <summary>
        /// Texts for choosing a calendar or creating and naming a new one.
        /// </summary>
        public string SelectCalendar { get; set; } = "Select a calendar";
        public string CreateNewCalendar { get; set; } = "Create a new calendar";
        public string EnterCalendarName { get; set; } = "Name of the new calendar";
        /// <summary>
        /// {0} is the calendar's name and stays inside the escaped double quotes, so a calendar
        /// named Gym gives: The class was added to your calendar "Gym".
        /// </summary>
        public string AddCalendarEventSuccessPattern { get; set; } = "The class was added to your calendar \"{0}\"";

        /// <summary>
        /// Names of the two payment methods a member can choose between.
        /// </summary>
        public string PayByCreditCard { get; set; } = "Pay by card";
        public string PayByDirectDebit { get; set; } = "Pay by direct debit";

        /// <summary>
        /// The \n splits the text over two lines; the tablet variant holds the same two sentences
        /// on one line.
        /// </summary>
        public string NoAnnouncementCategories { get; set; } = "There is nothing here yet.\nPlease check again later.";
        public string NoAnnouncementCategoriesTablet { get; set; } = "There is nothing here yet. Please check again later.";

        /// <summary>
        /// The only section property with a public setter, so this one can be replaced as a whole;
        /// its initialiser sets only Downloading.
        /// </summary>
        public PreviewPageLocalization PreviewPage { get; set; } = new PreviewPageLocalization { Downloading = "Downloading..." };

        /// <summary>
        /// Holds the no-connection texts and the retry button label.
        /// </summary>
        public AlertPageLocalization AlertPage { get; } = new AlertPageLocalization();
        public LoginPageLocalization LoginPage { get; } = new LoginPageLocalization();
        public GettingStartedPageLocalization GettingStartedPage { get; } = new GettingStartedPageLocalization();
        public HomePageLocalization HomePage { get; } = new HomePageLocalization();
        public MenuPageLocalization MenuPage { get; } = new MenuPageLocalization();
        public RateMeLocalization RateMe { get; } = new RateMeLocalization();
        public SchedulePageLocalization SchedulePage { get; } = new SchedulePageLocalization();
        public OccurrencePageLocalization OccurrencePage { get; } = new OccurrencePageLocalization();
        public BookTimeslotPageLocalization BookTimeslotPage { get; } = new BookTimeslotPageLocalization();
        public FilterBottomToolbarPopupLocalization FilterBottomToolbarPopup { get; } = new FilterBottomToolbarPopupLocalization();
        /// <summary>
        /// Several list pages share ListPageLocalization, but each property has its own instance,
        /// so changing one page's title or placeholder leaves the others alone.
        /// </summary>
        public ListPageLocalization ServicesPage { get; } = new ListPageLocalization { Title = "Classes", SearchPlaceholder = "Search classes" };
        public ServicePageLocalization ServicePage { get; } = new ServicePageLocalization();
        public TrainerActivitiesPageLocalization TrainerActivitiesPage { get; } = new TrainerActivitiesPageLocalization();
        public ListPageLocalization TrainersPage { get; } = new ListPageLocalization { Title = "Trainers", SearchPlaceholder = "Search trainers" };
        public TrainerPageLocalization TrainerPage { get; } = new TrainerPageLocalization();
        /// <summary>
        /// Third list page of this kind; its title and search text are set in the initialiser, the
        /// same way as for the classes and trainers pages.
        /// </summary>
        public ListPageLocalization LocationsPage { get; } = new ListPageLocalization { Title = "Locations", SearchPlaceholder = "Search locations" };
        public ClubDirectoryLocalization ClubDirectory { get; } = new ClubDirectoryLocalization();
        public ServicePackagesPageLocalization ServicePackagesPage { get; } = new ServicePackagesPageLocalization();
        public ServicePackagePageLocalization ServicePackagePage { get; } = new ServicePackagePageLocalization();
        public ClientServicePackagesPageLocalization ClientServicePackagesPage { get; } = new ClientServicePackagesPageLocalization();
        public ClientServicePackagePageLocalization ClientServicePackagePage { get; } = new ClientServicePackagePageLocalization();
        public PaymentPageLocalization PaymentPage { get; } = new PaymentPageLocalization();
        public CreditCardPageLocalization CreditCardPage { get; } = new CreditCardPageLocalization();
        public EditCreditCardPageLocalization EditCreditCardPage { get; } = new EditCreditCardPageLocalization();
        public WalletPaymentPageLocalization WalletPaymentPage { get; } = new WalletPaymentPageLocalization();
        public PurchaseHelperLocalization PurchaseHelper { get; } = new PurchaseHelperLocalization();
        /// <summary>
        /// Workouts list texts; the single-workout page has its own WorkoutPage section.
        /// </summary>
        public ListPageLocalization WorkoutsPage { get; } = new ListPageLocalization { Title = "Workouts", SearchPlaceholder = "Search workouts" };
        public WorkoutPageLocalization WorkoutPage { get; } = new WorkoutPageLocalization();
        public PreviewExercisesPageLocalization PreviewExercisesPage { get; } = new PreviewExercisesPageLocalization();
        /// <summary>
        /// News list texts; AnnouncementCategoriesPage below uses the same class but titles its
        /// page Media.
        /// </summary>
        public ListPageLocalization AnnouncementsPage { get; } = new ListPageLocalization { Title = "News", SearchPlaceholder = "Search news" };
        public ListPageLocalization AnnouncementCategoriesPage { get; } = new ListPageLocalization { Title = "Media", SearchPlaceholder = "Search categories" };
        /// <summary>
        /// Needs only a title, so it uses the title-only class instead of the list-page one.
        /// </summary>
        public PageTitleLocalization AnnouncementCategoryPage { get; } = new PageTitleLocalization { Title = "Category" };
        public StopwatchPageLocalization StopwatchPage { get; } = new StopwatchPageLocalization();
        public ShopCategoriesPageLocalization ShopCategoriesPage { get; } = new ShopCategoriesPageLocalization();
        /// <summary>
        /// Texts for the club-access QR code page.
        /// </summary>
        public GenerateQRCodePageLocalization GenerateQRCodePage { get; } = new GenerateQRCodePageLocalization();
        public FeedbackPageLocalization FeedbackPage { get; } = new FeedbackPageLocalization();
        public SettingsPageLocalization SettingsPage { get; } = new SettingsPageLocalization();
        public SettingsProfilePageLocalization SettingsProfilePage { get; } = new SettingsProfilePageLocalization();
        public SettingsEditBillingAddressPageLocalization SettingsEditBillingAddressPage { get; } = new SettingsEditBillingAddressPageLocalization();
        public SettingsWalletPageLocalization SettingsWalletPage { get; } = new SettingsWalletPageLocalization();
        public SettingsPermissionsPageLocalization SettingsPermissionsPage { get; } = new SettingsPermissionsPageLocalization();
        /// <summary>
        /// Transaction list texts, including the receipt's labels.
        /// </summary>
        public TransactionsHistoryPageLocalization TransactionsHistoryPage { get; } = new TransactionsHistoryPageLocalization();
        public CommitmentPageLocalization CommitmentPage { get; } = new CommitmentPageLocalization();
        public ChangePasswordPageLocalization ChangePasswordPage { get; } = new ChangePasswordPageLocalization();
        public JoinPageLocalization JoinPage { get; } = new JoinPageLocalization();
        /// <summary>
        /// Each section object is created once per Localization instance, so two instances never
        /// share texts.
        /// </summary>
        public SettingsPreferencesPageLocalization SettingsPreferencesPage { get; } = new SettingsPreferencesPageLocalization();

        /// <summary>
        /// A language the member can pick in the profile.
        /// </summary>
        public class Language
        {
            /// <summary>
            /// A code in the same form as CurrentLanguageCode, such as "nl".
            /// </summary>
            public string Code { get; set; }
            /// <summary>
            /// The language's name in that language itself: Dutch is listed as "Nederlands",
            /// whatever the current language is.
            /// </summary>
            public string Name { get; set; }
        }

        /// <summary>
        /// The texts of one alert: its title, message and buttons.
        /// </summary>
        public class AlertLocalization
        {
            /// <summary>
            /// Shared shape for every alert in this file; each alert property owns its own
            /// instance.
            /// </summary>
            public string Title { get; set; }
            public string Text { get; set; }
            public string ConfirmButton { get; set; }
            /// <summary>
            /// Left null by every alert here except NoBalanceAlert, the only one with a second
            /// button.
            /// </summary>
            public string CancelButton { get; set; }
        }

        /// <summary>
        /// A page's title.
        /// </summary>
        public class PageTitleLocalization
        {
            /// <summary>
            /// A title-only section, used where a page needs no other text.
            /// </summary>
            public string Title { get; set; }
        }

        /// <summary>
        /// A list page's title and search placeholder.
        /// </summary>
        public class ListPageLocalization
        {
            public string Title { get; set; }
            /// <summary>
            /// Placeholder text for the list page's search field.
            /// </summary>
            public string SearchPlaceholder { get; set; }
        }

        public class AlertPageLocalization
        {
            /// <summary>
            /// Headline of the no-connection screen; DescriptionAlertText gives the detail under
            /// it.
            /// </summary>
            public string MainAlertText { get; set; } = "No internet connection";
            public string DescriptionAlertText { get; set; } = "Please check your connection and try again.";
            public string TryAgainButton { get; set; } = "Try again";
        }

        public class LoginPageLocalization
        {
            /// <summary>
            /// The login field asks for an email address, which is also the address the password
            /// reset texts refer to.
            /// </summary>
            public string UsernamePlaceholder { get; set; } = "Email";
            public string PasswordPlaceholder { get; set; } = "Password";
            public string LoginButtonText { get; set; } = "Log in";
            public string ForgotPasswordButtonText { get; set; } = "Forgot password?";
            public string JoinButtonText { get; set; } = "Join the club";

            /// <summary>
            /// Each login alert is a separate object, so one alert's texts can be changed without
            /// touching the others.
            /// </summary>
            public AlertLocalization InvalidLoginAlert { get; set; } = new AlertLocalization
            {
                Title = "Login failed",
                Text = "The email or password is incorrect.",
                ConfirmButton = "OK",
            };

            /// <summary>
            /// Its text asks for the email address before a reset can be requested.
            /// </summary>
            public AlertLocalization NoEmailForPasswordResetAlert { get; set; } = new AlertLocalization
            {
                Title = "Forgot password",
                Text = "Please enter your email address first.",
                ConfirmButton = "OK",
            };

            /// <summary>
            /// Confirms that the reset email has been sent.
            /// </summary>
            public AlertLocalization SuccessfullPasswordResetAlert { get; set; } = new AlertLocalization
            {
                Title = "Forgot password",
                Text = "We have sent you an email with instructions to reset your password.",
                ConfirmButton = "OK",
            };

            /// <summary>
            /// Shown wording for a reset that failed; it asks the member to check the address.
            /// </summary>
            public AlertLocalization FailedForPasswordResetAlert { get; set; } = new AlertLocalization
            {
                Title = "Forgot password",
                Text = "The password could not be reset. Please check your email address and try again.",
                ConfirmButton = "OK",
            };

            /// <summary>
            /// Has only one button, labelled Update; no cancel text is set.
            /// </summary>
            public AlertLocalization OutdatedVersionAlert { get; set; } = new AlertLocalization
            {
                Title = "Update available",
                Text = "A new version of the app is available. Please update to continue.",
                ConfirmButton = "Update",
            };
        }

        public class GettingStartedPageLocalization
        {
            /// <summary>
            /// Label of the single button on the getting-started page.
            /// </summary>
            public string GettingStartedButtonText { get; set; } = "Get started";
        }

        public class HomePageLocalization
        {
            /// <summary>
            /// Texts of the home page, including the strike and booking-block notices.
            /// </summary>
            public string Title { get; set; } = "Home";
            public string Welcome { get; set; } = "Welcome";
            public string BookClass { get; set; } = "Book a class";
            public string BookPT { get; set; } = "Book a trainer";
            /// <summary>
            /// Heading above the member's next session.
            /// </summary>
            public string YourNextSession { get; set; } = "Your next session";
            public string NothingToShow { get; set; } = "Nothing to show";
            public string BanTextPattern { get; set; } = "Booking is blocked until";
            /// <summary>
            /// {0} is the strike count: 2 gives "Strikes: 2".
            /// </summary>
            public string BanWarningTitlePattern { get; set; } = "Strikes: {0}";
            /// <summary>
            /// Explains how strikes are earned and what they do.
            /// </summary>
            public string BanWarningMessage { get; set; } = "You get a strike for each class you miss or cancel late. Too many strikes block booking for a while.";
        }

        public class MenuPageLocalization
        {
            /// <summary>
            /// {0} is replaced by the version text.
            /// </summary>
            public string VersionLabelFormat { get; set; } = "Version {0}";
            public string MyDevelopmentButton { get; set; } = "My development";
            public string LogoutButton { get; set; } = "Log out";
            public string SettingsButton { get; set; } = "Settings";
            /// <summary>
            /// Shown with the Retry label when the menu's data fails to load.
            /// </summary>
            public string FailedLoadData { get; set; } = "The data could not be loaded.";
            public string Retry { get; set; } = "Retry";
        }

        public class RateMeLocalization
        {
            /// <summary>
            /// Rating prompt with three buttons: rate now, decline, or ask again later.
            /// </summary>
            public string Title { get; set; } = "Enjoying the app?";
            public string Text { get; set; } = "Would you like to rate it in the store?";
            public string YesButton { get; set; } = "Rate now";
            public string NoButton { get; set; } = "No, thanks";
            public string LaterButton { get; set; } = "Later";
        }

        public class SchedulePageLocalization
        {
            /// <summary>
            /// Two schedule titles: the club's timetable and the member's own schedule.
            /// </summary>
            public string ClubScheduleTitle { get; set; } = "Timetable";
            public string MyScheduleTitle { get; set; } = "My schedule";
            public string AllLocations { get; set; } = "All locations";
            /// <summary>
            /// Upper-case "ALL" for the button, while AllInst and AllTypes read "All".
            /// </summary>
            public string AllButton { get; set; } = "ALL";
            public string AllInst { get; set; } = "All";
            public string AllTypes { get; set; } = "All";
            public string TodayButtonText { get; set; } = "Today";
            /// <summary>
            /// Composite pattern with one placeholder for the week it names.
            /// </summary>
            public string WeekOfText { get; set; } = "Week of {0}";
            /// <summary>
            /// A .NET custom date format: dddd is the full day name, d the day without a leading
            /// zero, and MMMM the full month name; the names come from the culture used for
            /// formatting.
            /// </summary>
            public string HeaderFormat { get; set; } = "dddd d MMMM";
            public string NoOccurrencesText { get; set; } = "There are no classes to show.";
            public string Warning { get; set; } = "Warning";
            /// <summary>
            /// Asks the member to confirm a late cancellation, pairing Warning as the title with Ok
            /// and Cancel as the buttons.
            /// </summary>
            public string LateCancelWarning { get; set; } = "It is too late to cancel for free. A late cancellation may cost you the credit or a strike. Cancel anyway?";
            public string Ok { get; set; } = "OK";
            public string Cancel { get; set; } = "Cancel";
        }

        public class OccurrencePageLocalization
        {
            /// <summary>
            /// Same day and month parts as the schedule header, then a comma and HH:mm, a 24-hour
            /// time with leading zeros.
            /// </summary>
            public string TimeLabelFormat { get; set; } = "dddd d MMMM, HH:mm";
            /// <summary>
            /// {0:0} rounds the argument to a whole number with no decimals: 45.6 gives "46 min".
            /// </summary>
            public string DurationLabelFormat { get; set; } = "{0:0} min";
            /// <summary>
            /// {0} is the group size: 12 gives "Group size 12".
            /// </summary>
            public string GroupSizeLabelFormat { get; set; } = "Group size {0}";
            /// <summary>
            /// BookingOpens ends with a space, which keeps it apart from any text that follows;
            /// BookingOpensIn has no trailing space.
            /// </summary>
            public string BookingOpensIn { get; set; } = "Booking opens in";
            public string BookingOpens { get; set; } = "Booking opens ";
            /// <summary>
            /// Abbreviated day and month names, then a 24-hour time.
            /// </summary>
            public string BookingAvailableDateFormat { get; set; } = "ddd d MMM, HH:mm";
            public string AddToCalendar { get; set; } = "Add to calendar";
            public string NoBookingAvailable { get; set; } = "Booking not available";
            public string Ok { get; set; } = "OK";
            public string Cancel { get; set; } = "Cancel";
            public string Warning { get; set; } = "Warning";
            public string AddedToWaitList { get; set; } = "Added to the wait list";
            /// <summary>
            /// {0} is the class capacity and {1} the member's place in line: 20 and 3 give "The
            /// class is full (20 places). You are number 3 in line."
            /// </summary>
            public string NumberInWaitingListMessage { get; set; } = "The class is full ({0} places). You are number {1} in line.";
            public string BookingFailed { get; set; } = "Booking failed";
            public string CantJoin { get; set; } = "Can't book";
            /// <summary>
            /// Explains a refused booking: no active membership or credits for the class.
            /// </summary>
            public string CantJoinMessage { get; set; } = "You have no active membership or credits for this class.";
            /// <summary>
            /// Heading for the full-class case; AttendeesCountViolatedMessage holds the matching
            /// body text.
            /// </summary>
            public string AttendeesCountViolatedHeader { get; set; } = "Class full";

            /// <summary>
            /// The Warning texts and the Message texts below are separate sets; several pairs start
            /// with the same wording but can be changed independently.
            /// </summary>
            public string AlreadyBookedViolatedWarning { get; set; } = "You have already booked this class.";
            public string ScheduleViolatedWarning { get; set; } = "This class is outside the hours your membership covers.";
            public string ClientAgeViolatedWarning { get; set; } = "This class is not open to your age group.";
            public string DailyBookingLimitViolatedWarning { get; set; } = "You have reached your booking limit for the day.";
            public string DailyBookingServiceLimitViolatedWarning { get; set; } = "You have reached your booking limit for this class type for the day.";
            public string AlreadyCancelledWarning { get; set; } = "This booking has already been cancelled.";
            public string UnknownErrorWarning { get; set; } = "Something went wrong. Please try again.";
            public string DuplicatedBookingViolatedWarning { get; set; } = "You already have a booking at this time.";
            public string FutureBookingLimitViolatedWarning { get; set; } = "You have reached the limit of future bookings.";
            public string FutureBookingServiceLimitViolatedWarning { get; set; } = "You have reached the limit of future bookings for this class type.";
            public string SpotUnavailableWarning { get; set; } = "This spot is no longer available.";
            public string WaitListLimitWarning { get; set; } = "The wait list is full.";
            public string LocationClientsLimitExcessViolatedWarning { get; set; } = "The location has reached its member limit.";
            /// <summary>
            /// Last of the Warning set; the Message set that follows also covers cases this set
            /// lacks.
            /// </summary>
            public string LocationTrainersLimitExcessViolationWarning { get; set; } = "The location has reached its trainer limit.";

            /// <summary>
            /// Starts the Message set, which adds cases that have no Warning text, such as credits,
            /// refunds, strikes and a missing wait list.
            /// </summary>
            public string ScheduleViolatedMessage { get; set; } = "This class is outside the hours your membership covers.";
            public string CreditsViolatedMessage { get; set; } = "You don't have enough credits to book this class.";
            public string CreditsCannotUsedMessage { get; set; } = "Your credits can't be used for this class.";
            public string AttendeesCountViolatedMessage { get; set; } = "This class is full.";
            public string AlreadyBookedViolatedMessage { get; set; } = "You have already booked this class.";
            public string TimeFrameViolatedMessage { get; set; } = "This class can't be booked at this time.";
            public string DailyBookingLimitViolatedMessage { get; set; } = "You have reached your booking limit for the day.";
            public string DailyBookingServiceLimitViolatedMessage { get; set; } = "You have reached your booking limit for this class type for the day.";
            public string AlreadyCancelledMessage { get; set; } = "This booking has already been cancelled.";
            public string UnknownErrorMessage { get; set; } = "Something went wrong. Please try again.";
            public string DuplicatedBookingViolatedMessage { get; set; } = "You already have a booking at this time.";
            public string AlreadyRefundedMessage { get; set; } = "This booking has already been refunded.";
            public string FutureBookingLimitViolatedMessage { get; set; } = "You have reached the limit of future bookings.";
            public string FutureBookingServiceLimitViolatedMessage { get; set; } = "You have reached the limit of future bookings for this class type.";
            public string ClientAgeViolatedMessage { get; set; } = "This class is not open to your age group.";
            /// <summary>
            /// Refers to the same strikes the home page describes.
            /// </summary>
            public string StrikePeriodViolatedMessage { get; set; } = "Booking is blocked because of your strikes.";
            public string SpotUnavailableMessage { get; set; } = "This spot is no longer available.";
            public string WaitListLimitMessage { get; set; } = "The wait list is full.";
            public string WaitListNotEnabledMessage { get; set; } = "This class has no wait list.";
            public string ClassHasAlreadyStartedViolationMessage { get; set; } = "This class has already started.";
            public string LocationClientsLimitExcessViolatedMessage { get; set; } = "The location has reached its member limit.";
            public string LocationTrainersLimitExcessViolationMessage { get; set; } = "The location has reached its trainer limit.";
            /// <summary>
            /// Covers a wait-list clash with another class at the same time.
            /// </summary>
            public string WaitingListConflictsMessage { get; set; } = "You are on the wait list of another class at this time.";
        }

        public class BookTimeslotPageLocalization
        {
            /// <summary>
            /// {0} takes one argument, such as a trainer's name X, giving "Book with X".
            /// </summary>
            public string BookButton { get; set; } = "Book with {0}";
            /// <summary>
            /// Alternative button text that leads to a search for trainers.
            /// </summary>
            public string BookButtonFindTrainers { get; set; } = "Find trainers";
            public string CancelButton { get; set; } = "Cancel";
            public string BuyButton { get; set; } = "Buy";
            public string Starts { get; set; } = "Starts";
            public string Ends { get; set; } = "Ends";
            public string Error { get; set; } = "Error";
            /// <summary>
            /// {0} is the step in minutes: 15 gives "Please choose a time in steps of 15 minutes."
            /// </summary>
            public string ErrorMessagePattern { get; set; } = "Please choose a time in steps of {0} minutes.";
            public string Ok { get; set; } = "OK";

            /// <summary>
            /// Generic failure alert; the field-specific texts live in Errors below.
            /// </summary>
            public AlertLocalization FailedBookingAlert { get; set; } = new AlertLocalization
            {
                Title = "Booking failed",
                Text = "The session could not be booked. Please try again.",
                ConfirmButton = "OK",
            };

            /// <summary>
            /// Confirms a successful booking with a single OK button.
            /// </summary>
            public AlertLocalization SuccessfullBookingAlert { get; set; } = new AlertLocalization
            {
                Title = "Booked",
                Text = "Your session is booked.",
                ConfirmButton = "OK",
            };

            /// <summary>
            /// Booking error texts by field and then by error type.
            /// </summary>
            public Dictionary<string, Dictionary<ErrorType, string>> Errors { get; } = new Dictionary<string, Dictionary<ErrorType, string>>
            {
                ["client_ids"] = new Dictionary<ErrorType, string>
                {
                    [ErrorType.NotEnoughCredits] = "You don't have enough credits to book this session.",
                    [ErrorType.CreditsCannotUsed] = "Your credits can't be used for this session.",
                    [ErrorType.Excess] = "This session is full.",
                },
                ["since"] = new Dictionary<ErrorType, string>
                {
                    [ErrorType.WorkingHoursViolation] = "The trainer is not working at this time.",
                    [ErrorType.SpareScheduleViolation] = "The trainer is not free at this time.",
                    [ErrorType.AdvanceTimeRestriction] = "This session is too soon to book.",
                },
            };
        }

        /// <summary>
        /// Labels of the filter toolbar's four filters.
        /// </summary>
        public class FilterBottomToolbarPopupLocalization
        {
            public string Location { get; set; } = "Location";
            public string Trainer { get; set; } = "Trainer";
            public string ActivityCategory { get; set; } = "Activity";
            /// <summary>
            /// The only filter label that is not a category of classes or people.
            /// </summary>
            public string Favourites { get; set; } = "Favourites";
        }

        /// <summary>
        /// Min and Mins are the singular and plural forms of the same capitalised unit.
        /// </summary>
        public class ServicePageLocalization
        {
            public string Min { get; set; } = "Min";
            public string Mins { get; set; } = "Mins";
        }

        public class TrainerActivitiesPageLocalization
        {
            /// <summary>
            /// Title and search text of the personal-training activities list.
            /// </summary>
            public string Title { get; set; } = "Personal training";
            public string SearchPlaceholder { get; set; } = "Search activities";
            /// <summary>
            /// {0} takes one argument: with a trainer's name X it reads "Train with X".
            /// </summary>
            public string PersonalTitle { get; set; } = "Train with {0}";
        }

        public class TrainerPageLocalization
        {
            /// <summary>
            /// Texts of the trainer page: its book, message and packages buttons and its section
            /// titles.
            /// </summary>
            public string BookButton { get; set; } = "Book";
            public string FeedbackButton { get; set; } = "Message";
            public string BiographyTitle { get; set; } = "Biography";
            public string QualificationsTitle { get; set; } = "Qualifications";
            public string ServicePackagesButton { get; set; } = "Packages";
            /// <summary>
            /// Cancel label for leaving the booking flow started from this page.
            /// </summary>
            public string BookingFlowCancelButton { get; set; } = "Cancel";
        }

        public class ClubDirectoryLocalization
        {
            /// <summary>
            /// Texts for browsing the club directory by region.
            /// </summary>
            public string RegionsTitle { get; set; } = "Regions";
            public string SearchRegions { get; set; } = "Search regions";
        }

        public class ServicePackagesPageLocalization
        {
            /// <summary>
            /// Same title-and-search pair as ListPageLocalization, in a class of its own that also
            /// carries the top-up and personal texts.
            /// </summary>
            public string Title { get; set; } = "Memberships";
            public string SearchPlaceholder { get; set; } = "Search memberships";
            public string TopupsTitle { get; set; } = "Top-ups";
            /// <summary>
            /// {0} takes one argument, put after "Top up ".
            /// </summary>
            public string TopupPattern { get; set; } = "Top up {0}";
            /// <summary>
            /// {0} is a name X, giving "X's packages"; the possessive ending is part of the
            /// pattern.
            /// </summary>
            public string PersonalTitle { get; set; } = "{0}'s packages";

            /// <summary>
            /// Has both buttons, Top up and Cancel, the only alert in this file with two.
            /// </summary>
            public AlertLocalization NoBalanceAlert { get; set; } = new AlertLocalization
            {
                Title = "Not enough balance",
                Text = "Your balance is too low for this purchase. Would you like to top up?",
                ConfirmButton = "Top up",
                CancelButton = "Cancel",
            };
        }

        /// <summary>
        /// Shares its expiration and price labels with ClientServicePackagePageLocalization; only
        /// this one has a Subscribe button.
        /// </summary>
        public class ServicePackagePageLocalization
        {
            public string BuyButtonTitle { get; set; } = "Buy";
            public string SubscribeButtonTitle { get; set; } = "Subscribe";
            /// <summary>
            /// Heading of the validity period; the three suffixes below name its unit.
            /// </summary>
            public string ExpirationLabelTitle { get; set; } = "Valid for";
            /// <summary>
            /// The "(s)" form fits both one and several months, weeks or days.
            /// </summary>
            public string ExpirationMonthsSuffix { get; set; } = "month(s)";
            public string ExpirationWeeksSuffix { get; set; } = "week(s)";
            public string ExpirationDaysSuffix { get; set; } = "day(s)";
            public string PriceLabelTitle { get; set; } = "Price";
            /// <summary>
            /// Shown when a purchase cannot be started.
            /// </summary>
            public string ErrorPurchaseAsyncFailed { get; set; } = "The purchase could not be started. Please try again.";
        }

        public class ClientServicePackagesPageLocalization
        {
            /// <summary>
            /// Title of the member's own memberships list.
            /// </summary>
            public string Title { get; set; } = "My memberships";
            /// <summary>
            /// A custom date format: the quoted ' - ' is literal, followed by the day without a
            /// leading zero, the full month name and the four-digit year, so every result starts
            /// with " - ".
            /// </summary>
            public string HeaderFormat { get; set; } = "' - 'd MMMM yyyy";
        }

        public class ClientServicePackagePageLocalization
        {
            /// <summary>
            /// The member's own package offers "Buy again" in place of a first purchase.
            /// </summary>
            public string BuyButtonTitle { get; set; } = "Buy again";
            public string ExpirationLabelTitle { get; set; } = "Valid for";
            public string ExpirationMonthsSuffix { get; set; } = "month(s)";
            public string ExpirationWeeksSuffix { get; set; } = "week(s)";
            public string ExpirationDaysSuffix { get; set; } = "day(s)";
            public string PriceLabelTitle { get; set; } = "Price";
        }

        public class PaymentPageLocalization
        {
            /// <summary>
            /// Single-button alert for a failed payment.
            /// </summary>
            public AlertLocalization FailedToPurchaseAlert { get; set; } = new AlertLocalization
            {
                Title = "Payment failed",
                Text = "The payment could not be completed. Please try again.",
                ConfirmButton = "OK",
            };
        }

        public class CreditCardPageLocalization
        {
            /// <summary>
            /// Texts of the card payment page and its result alerts.
            /// </summary>
            public string Description { get; set; } = "Enter your card details to pay.";
            public string BuyButtonText { get; set; } = "Pay";
            /// <summary>
            /// Yes/No question whose answers are EditCardYes and EditCardNo.
            /// </summary>
            public string EditCardMessage { get; set; } = "Do you want to use a different card?";
            public string EditCardYes { get; set; } = "Yes";
            public string EditCardNo { get; set; } = "No";
            public string CheckoutSuccessfullAlertTitle { get; set; } = "Thank you";
            public string CheckoutSuccessfullAlertText { get; set; } = "Your purchase is complete.";
            public string ErrorDuringServicePackageCheckout { get; set; } = "The payment could not be completed. Please try again.";
            /// <summary>
            /// Shown when the card details cannot be turned into a payment token.
            /// </summary>
            public string ErrorFailedToCreateStripeToken { get; set; } = "The card details could not be checked. Please check them and try again.";
            /// <summary>
            /// Prompt shown when more than one payment provider can be chosen.
            /// </summary>
            public string ChoosePaymentProvider { get; set; } = "Choose how to pay";
            public string OkAnswer { get; set; } = "OK";
        }

        public class EditCreditCardPageLocalization
        {
            /// <summary>
            /// Texts of the page that replaces the stored card.
            /// </summary>
            public string Description { get; set; } = "Enter the details of your new card.";
            public string UpdateButtonText { get; set; } = "Update card";
            public string UpdateSuccessfullAlertTitle { get; set; } = "Card updated";
            public string UpdateSuccessfullAlertText { get; set; } = "Your card details have been updated.";
            /// <summary>
            /// Shown when updating the card fails, together with the Ok button.
            /// </summary>
            public string ErrorDuringUpate { get; set; } = "The card could not be updated. Please try again.";
            public string Ok { get; set; } = "OK";
        }

        public class WalletPaymentPageLocalization
        {
            /// <summary>
            /// Labels of the wallet payment page: current balance, expiry and the balance left
            /// after paying.
            /// </summary>
            public string WalletBalance { get; set; } = "Wallet balance";
            public string ValidUntil { get; set; } = "Valid until";
            /// <summary>
            /// Labels the balance that remains once the price has been taken from the wallet.
            /// </summary>
            public string BalanceRemaining { get; set; } = "Balance after purchase";
            public string Description { get; set; } = "The price will be taken from your wallet.";

            /// <summary>
            /// Single-button alert for a failed wallet payment.
            /// </summary>
            public AlertLocalization FailedToPurchaseAlert { get; set; } = new AlertLocalization
            {
                Title = "Payment failed",
                Text = "The payment from your wallet could not be completed.",
                ConfirmButton = "OK",
            };
        }

        public class PurchaseHelperLocalization
        {
            /// <summary>
            /// Upper-case by default; labels the option to set up a new direct debit mandate.
            /// </summary>
            public string CreateNewMandate { get; set; } = "NEW DIRECT DEBIT MANDATE";
        }

        public class WorkoutPageLocalization
        {
            /// <summary>
            /// Texts of the workout player: its title, playback buttons and music picker.
            /// </summary>
            public string Title { get; set; } = "Workout";
            public string StartButton { get; set; } = "Start";
            public string PauseButton { get; set; } = "Pause";
            public string ResumeButton { get; set; } = "Resume";
            public string StopButton { get; set; } = "Stop";
            /// <summary>
            /// Labels for moving between exercises.
            /// </summary>
            public string PrevExerciseButton { get; set; } = "Previous";
            public string NextExerciseButton { get; set; } = "Next";
            public string MusicPickerTitle { get; set; } = "Music";
            public string MusicPickerDone { get; set; } = "Done";
            public string Note { get; set; } = "Note";
            /// <summary>
            /// "All" option of the workout page's pickers.
            /// </summary>
            public string AllOptions { get; set; } = "All";
        }

        public class PreviewExercisesPageLocalization
        {
            /// <summary>
            /// Labels of the exercise preview: the timing phases and the set, rep, weight and
            /// calorie counts.
            /// </summary>
            public string Title { get; set; } = "Exercises";
            public string NextExercise { get; set; } = "Next exercise";
            public string Time { get; set; } = "Time";
            public string PrepTime { get; set; } = "Prep";
            public string WorkTime { get; set; } = "Work";
            public string RestTime { get; set; } = "Rest";
            /// <summary>
            /// Sessions and Sets both read "Sets" by default.
            /// </summary>
            public string Sessions { get; set; } = "Sets";
            public string Cycles { get; set; } = "Cycles";
            public string Sets { get; set; } = "Sets";
            public string Reps { get; set; } = "Reps";
            public string Weight { get; set; } = "Weight";
            /// <summary>
            /// Abbreviated calorie label.
            /// </summary>
            public string Kcals { get; set; } = "Kcal";
        }

        public class ShopCategoriesPageLocalization
        {
            /// <summary>
            /// Shop title and the titles of its four categories.
            /// </summary>
            public string Title { get; set; } = "Shop";
            public string TitleProgram { get; set; } = "Programs";
            public string TitleWorkout { get; set; } = "Workouts";
            public string TitleMerchandise { get; set; } = "Merchandise";
            public string TitleVideo { get; set; } = "Videos";
        }

        public class StopwatchPageLocalization
        {
            /// <summary>
            /// Texts of the stopwatch page and its buttons.
            /// </summary>
            public string Title { get; set; } = "Stopwatch";
            public string StartButton { get; set; } = "Start";
            public string StopButton { get; set; } = "Stop";
            public string LapButton { get; set; } = "Lap";
            public string ResetButton { get; set; } = "Reset";
            /// <summary>
            /// Plain text with no placeholder, so the 5 s in it is fixed wording.
            /// </summary>
            public string CountdownLabel { get; set; } = "5 s countdown";
            /// <summary>
            /// {0} is the lap number and {1} its time text: 2 and a time T give "Lap 2: T".
            /// </summary>
            public string LapFormat { get; set; } = "Lap {0}: {1}";
        }

        public class GenerateQRCodePageLocalization
        {
            /// <summary>
            /// Texts of the club-access screen that shows the member's QR code.
            /// </summary>
            public string ClubAccess { get; set; } = "Club access";
            public string AlignYourQrCode { get; set; } = "Hold your QR code up to the scanner";
            /// <summary>
            /// Hint to swipe to the codes of other members.
            /// </summary>
            public string SwipeLeftOrRight { get; set; } = "Swipe left or right for other members";
            /// <summary>
            /// {0} is the number of seconds until the refresh: 30 gives "The code refreshes in 30
            /// s".
            /// </summary>
            public string QrCodeWillRefreshPattern { get; set; } = "The code refreshes in {0} s";
        }

        public class FeedbackPageLocalization
        {
            /// <summary>
            /// Texts of the message page, including its success confirmation.
            /// </summary>
            public string Title { get; set; } = "Message";
            public string TextPlaceholder { get; set; } = "Your message";
            public string SendButton { get; set; } = "Send";
            public string SuccessMessage { get; set; } = "Your message has been sent.";
            /// <summary>
            /// Get-only, like the top-level sections, so the menu texts are changed in place.
            /// </summary>
            public BottomMenuLocalization BottomMenu { get; } = new BottomMenuLocalization();

            /// <summary>
            /// Texts of the menu for adding, replacing or removing a photo.
            /// </summary>
            public class BottomMenuLocalization
            {
                public string Cancel { get; set; } = "Cancel";
                public string Remove { get; set; } = "Remove image";
                public string TakeImage { get; set; } = "Take a photo";
                public string PickImage { get; set; } = "Choose a photo";
            }
        }

        public class SettingsPageLocalization
        {
            /// <summary>
            /// Titles of the settings entries, one for each settings page below.
            /// </summary>
            public string Title { get; set; } = "Settings";
            public string Profile { get; set; } = "Profile";
            public string Billing { get; set; } = "Billing";
            public string ChangePassword { get; set; } = "Change password";
            public string Preferences { get; set; } = "Preferences";
            public string Permissions { get; set; } = "Permissions";
        }

        public class SettingsProfilePageLocalization
        {
            /// <summary>
            /// Labels and placeholders of every profile field, plus the save texts.
            /// </summary>
            public string Title { get; set; } = "Profile";
            public string NameLabel { get; set; } = "Name";
            public string NamePlaceholder { get; set; } = "Your name";
            /// <summary>
            /// The member's personal title, as its placeholder shows, not the page title.
            /// </summary>
            public string TitleLabel { get; set; } = "Title";
            public string TitlePlaceholder { get; set; } = "Mr, Ms, Dr...";
            public string SexLabel { get; set; } = "Sex";
            /// <summary>
            /// Three options for sex, including Not declared.
            /// </summary>
            public string Male { get; set; } = "Male";
            public string Female { get; set; } = "Female";
            public string NotDeclared { get; set; } = "Not declared";
            public string DateOfBirthLabel { get; set; } = "Date of birth";
            /// <summary>
            /// Labels and placeholders for three phone numbers: mobile, home and work.
            /// </summary>
            public string MobileNumberLabel { get; set; } = "Mobile";
            public string MobileNumberPlaceholder { get; set; } = "Mobile number";
            public string PhoneNumberLabel { get; set; } = "Phone";
            public string PhoneNumberPlaceholder { get; set; } = "Phone number";
            public string WorkNumberLabel { get; set; } = "Work phone";
            public string WorkNumberPlaceholder { get; set; } = "Work phone number";
            /// <summary>
            /// Three address lines, followed by town, postcode and country.
            /// </summary>
            public string Address1Label { get; set; } = "Address 1";
            public string Address1Placeholder { get; set; } = "Street and number";
            public string Address2Label { get; set; } = "Address 2";
            public string Address2Placeholder { get; set; } = "Apartment, building...";
            public string Address3Label { get; set; } = "Address 3";
            public string Address3Placeholder { get; set; } = "Area";
            public string TownLabel { get; set; } = "Town";
            public string TownPlaceholder { get; set; } = "Town";
            public string PostcodeLabel { get; set; } = "Postcode";
            public string PostcodePlaceholder { get; set; } = "Postcode";
            public string CountryLabel { get; set; } = "Country";
            /// <summary>
            /// Label of the language picker, whose choices come from SupportedLanguages.
            /// </summary>
            public string LanguageLabel { get; set; } = "Language";
            public string SaveButtonText { get; set; } = "Save";
            /// <summary>
            /// Confirms a saved profile; field-level failures use Errors below.
            /// </summary>
            public string SuccessMessage { get; set; } = "Your profile has been saved.";

            /// <summary>
            /// Profile error texts by field and then by error type.
            /// </summary>
            public Dictionary<string, Dictionary<ErrorType, string>> Errors { get; } = new Dictionary<string, Dictionary<ErrorType, string>>
            {
                ["name"] = new Dictionary<ErrorType, string>
                {
                    [ErrorType.Presence] = "Please enter your name.",
                },
                ["email"] = new Dictionary<ErrorType, string>
                {
                    [ErrorType.Presence] = "Please enter your email address.",
                    [ErrorType.Invalid] = "The email address is not valid.",
                    [ErrorType.Taken] = "This email address is already in use.",
                },
                ["mobile_no"] = new Dictionary<ErrorType, string>
                {
                    [ErrorType.Invalid] = "The mobile number is not valid.",
                },
                ["post_code"] = new Dictionary<ErrorType, string>
                {
                    [ErrorType.Invalid] = "The postcode is not valid.",
                },
            };
        }

        public class SettingsEditBillingAddressPageLocalization
        {
            /// <summary>
            /// Titles of the billing and shipping address forms, the switch that copies one to the
            /// other, and their result texts.
            /// </summary>
            public string BillingTitle { get; set; } = "Billing address";
            public string ShippingTitle { get; set; } = "Shipping address";
            public string UseBillingAsShippingLabel { get; set; } = "Use the billing address for shipping";
            public string Success { get; set; } = "Saved";
            public string SuccessMessage { get; set; } = "Your address has been saved.";
            /// <summary>
            /// Error title, paired with UnknownError as its text and Ok as its button.
            /// </summary>
            public string Error { get; set; } = "Error";
            public string UnknownError { get; set; } = "Something went wrong. Please try again.";
            public string Ok { get; set; } = "OK";
        }

        public class SettingsWalletPageLocalization
        {
            /// <summary>
            /// Default wallet name; it can fill the two templates that follow.
            /// </summary>
            public string Wallet { get; set; } = "Wallet";
            /// <summary>
            /// {0} is the wallet's name: with "Wallet" it gives "My Wallet".
            /// </summary>
            public string TitleTemplate { get; set; } = "My {0}";
            /// <summary>
            /// {0} is the wallet's name: with "Wallet" it gives "Wallet balance".
            /// </summary>
            public string BalanceTemplate { get; set; } = "{0} balance";
            public string BalanceWillExpireOn { get; set; } = "Balance expires on";
        }

        public class SettingsPermissionsPageLocalization
        {
            public string WhoCanBookForPattern { get; set; } = "{0} can book for";
            public string I { get; set; } = "I";
            public string Me { get; set; } = "Me";
        }

        public class TransactionsHistoryPageLocalization
        {
            /// <summary>
            /// Titles of the transaction list and of a single receipt.
            /// </summary>
            public string Title { get; set; } = "Transactions";
            public string ReceiptTitle { get; set; } = "Receipt";
            /// <summary>
            /// Quantity and Total keep their colons, so the value follows straight after the label.
            /// </summary>
            public string Quantity { get; set; } = "Quantity:";
            public string Total { get; set; } = "Total:";
        }

        public class CommitmentPageLocalization
        {
            /// <summary>
            /// The only text of the commitment page.
            /// </summary>
            public string AcceptButton { get; set; } = "Accept";
        }

        public class ChangePasswordPageLocalization
        {
            /// <summary>
            /// Labels of the three password fields; field-level failures use Errors below.
            /// </summary>
            public string CurrentPasswordLabel { get; set; } = "Current password";
            public string NewPasswordLabel { get; set; } = "New password";
            public string PasswordConfirmationLabel { get; set; } = "Repeat new password";
            /// <summary>
            /// Confirms a successful password change.
            /// </summary>
            public string SuccessMessage { get; set; } = "Your password has been changed.";

            /// <summary>
            /// Password error texts by field and then by error type.
            /// </summary>
            public Dictionary<string, Dictionary<ErrorType, string>> Errors { get; } = new Dictionary<string, Dictionary<ErrorType, string>>
            {
                ["current_password"] = new Dictionary<ErrorType, string>
                {
                    [ErrorType.Presence] = "Please enter your current password.",
                    [ErrorType.Invalid] = "The current password is incorrect.",
                    [ErrorType.IsIncorrect] = "The current password is incorrect.",
                },
                ["password"] = new Dictionary<ErrorType, string>
                {
                    [ErrorType.Presence] = "Please enter a new password.",
                    [ErrorType.Length] = "The new password is too short.",
                },
                ["password_confirmation"] = new Dictionary<ErrorType, string>
                {
                    [ErrorType.Confirmation] = "The new passwords do not match.",
                },
            };
        }

        public class JoinPageLocalization
        {
            /// <summary>
            /// Placeholders and labels of the sign-up form.
            /// </summary>
            public string FirstNamePlaceholder { get; set; } = "First name";
            public string SurnamePlaceholder { get; set; } = "Surname";
            public string HomeLocationLabel { get; set; } = "Home club";
            public string SuccessTitle { get; set; } = "Welcome!";
            /// <summary>
            /// Success text shown after sign-up; it tells the member they can now log in.
            /// </summary>
            public string SuccessText { get; set; } = "Your account has been created. You can log in now.";
        }

        public class SettingsPreferencesPageLocalization
        {
            /// <summary>
            /// Label of the picker for the member's default club.
            /// </summary>
            public string DefaultLocationLabel { get; set; } = "Default club";
            /// <summary>
            /// Confirms that the preferences have been saved.
            /// </summary>
            public string SuccessMessage { get; set; } = "Your preferences have been saved.";
        }
    }
}
