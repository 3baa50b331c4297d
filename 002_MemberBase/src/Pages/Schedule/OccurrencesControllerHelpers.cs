/*
 * Turns the flags on an occurrence action response into at most one alert. Both methods are
 * extensions on a page and use its localization for every title and message. Warnings are shown
 * after a successful action, and errors after a failed one. In each method, when several flags are
 * set, their order decides which message is shown.
 */
using System.Threading.Tasks;
using App.Platform.Forms.Pages;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api.Models.Serialize.Occurrence;
using Member.Base.Views;
using Xamarin.Forms;

namespace Member.Base.Pages.Schedule
{
    public static class OccurrencesControllerHelpers
    {
        public static async Task DisplayWarningsForOccurenceResult(this AsyncContentPageWithIntent<EmptyIntent> page,
            OccurrencesController.ActionResponse result)
        {
            // Only the presence of a Warnings collection is checked. The message is then chosen
            // from the boolean warning flags, not from the collection's contents.
            if (result?.Result?.Warnings == null)
                return;
            // Every warning alert uses this title, whichever warning is chosen.
            string title = page.Localization.OccurrencePage.AddedToWaitList;
            string message = string.Empty;
            // The first two flags are independent checks. Any later match in the chain below
            // overwrites their message, so with both AlreadyBooked and ClientAge set, the
            // ClientAge text is shown.
            if (result.Result.AlreadyBookedViolatedWarning)
                message = page.Localization.OccurrencePage.AlreadyBookedViolatedWarning;
            if (result.Result.ScheduleViolatedWarning)
                message = page.Localization.OccurrencePage.ScheduleViolatedWarning;
            // From here on it is an else-if chain, so only the first true flag in this order can
            // set the message.
            if (result.Result.ClientAgeViolatedWarning)
                message = page.Localization.OccurrencePage.ClientAgeViolatedWarning;
            else if (result.Result.DailyBookingLimitViolatedWarning)
                message = page.Localization.OccurrencePage.DailyBookingLimitViolatedWarning;
            else if (result.Result.DailyBookingServiceLimitViolatedWarning)
                message = page.Localization.OccurrencePage.DailyBookingServiceLimitViolatedWarning;
            else if (result.Result.AlreadyCancelledWarning)
                message = page.Localization.OccurrencePage.AlreadyCancelledWarning;
            else if (result.Result.UnknownErrorWarning)
                message = page.Localization.OccurrencePage.UnknownErrorWarning;
            else if (result.Result.DuplicatedBookingViolatedWarning)
                message = page.Localization.OccurrencePage.DuplicatedBookingViolatedWarning;
            else if (result.Result.FutureBookingLimitViolatedWarning)
                message = page.Localization.OccurrencePage.FutureBookingLimitViolatedWarning;
            else if (result.Result.FutureBookingServiceLimitViolatedWarning)
                message = page.Localization.OccurrencePage.FutureBookingServiceLimitViolatedWarning;
            else if (result.Result.SpotUnavailableWarning)
                message = page.Localization.OccurrencePage.SpotUnavailableWarning;
            else if (result.Result.WaitListLimitWarning)
                message = page.Localization.OccurrencePage.WaitListLimitWarning;
            else if (result.Result.LocationClientsLimitExcessViolatedWarning)
                message = page.Localization.OccurrencePage.LocationClientsLimitExcessViolatedWarning;
            else if (result.Result.LocationTrainersLimitExcessViolationWarning)
                message = page.Localization.OccurrencePage.LocationTrainersLimitExcessViolationWarning;
            // If no warning flag matched, no alert is shown at all.
            if (!string.IsNullOrEmpty(message))
                await page.DisplayAlert(title, message, page.Localization.OccurrencePage.Ok);
        }

        public static async Task DisplayAlertForErrorsInOccurenceResult(
            this AsyncContentPageWithIntent<EmptyIntent> page, OccurrencesController.ActionResponse result)
        {
            // Without a result, this title is shown with an empty message.
            string title = page.Localization.OccurrencePage.BookingFailed;
            string message = string.Empty;
            if (result?.Result == null)
            {
                await page.DisplayAlert(title, message, page.Localization.OccurrencePage.Ok);
            }
            else
            {
                // These are the defaults when a result exists but no flag below is true.
                title = page.Localization.OccurrencePage.CantJoin;
                message = page.Localization.OccurrencePage.CantJoinMessage;
                // The flags are nullable, and "== true" treats null as not set.
                if (result.Result.ScheduleViolated == true)
                {
                    title = page.Localization.OccurrencePage.BookingFailed;
                    message = page.Localization.OccurrencePage.ScheduleViolatedMessage;
                }

                // Each true flag overwrites the message, so the last true flag in this order wins.
                // For example, with ScheduleViolated and CreditsViolated both set, the title is
                // BookingFailed and the message is the credits text.
                if (result.Result.CreditsViolated == true)
                    message = page.Localization.OccurrencePage.CreditsViolatedMessage;
                if (result.Result.CreditsCannotUsed == true)
                    message = page.Localization.OccurrencePage.CreditsCannotUsedMessage;
                // Only ScheduleViolated and this flag change the title. A later message-only flag
                // keeps this header but replaces its message.
                if (result.Result.AttendeesCountViolated == true)
                {
                    title = page.Localization.OccurrencePage.AttendeesCountViolatedHeader;
                    message = page.Localization.OccurrencePage.AttendeesCountViolatedMessage;
                }

                if (result.Result.AlreadyBookedViolated == true)
                    message = page.Localization.OccurrencePage.AlreadyBookedViolatedMessage;
                if (result.Result.TimeFrameViolated == true)
                    message = page.Localization.OccurrencePage.TimeFrameViolatedMessage;
                if (result.Result.DailyBookingLimitViolated == true)
                    message = page.Localization.OccurrencePage.DailyBookingLimitViolatedMessage;
                if (result.Result.DailyBookingServiceLimitViolated == true)
                    message = page.Localization.OccurrencePage.DailyBookingServiceLimitViolatedMessage;
                if (result.Result.AlreadyCancelled == true)
                    message = page.Localization.OccurrencePage.AlreadyCancelledMessage;
                if (result.Result.UnknownError == true)
                    message = page.Localization.OccurrencePage.UnknownErrorMessage;
                if (result.Result.DuplicatedBookingViolated == true)
                    message = page.Localization.OccurrencePage.DuplicatedBookingViolatedMessage;
                if (result.Result.AlreadyRefunded == true)
                    message = page.Localization.OccurrencePage.AlreadyRefundedMessage;
                if (result.Result.FutureBookingLimitViolated == true)
                    message = page.Localization.OccurrencePage.FutureBookingLimitViolatedMessage;
                if (result.Result.FutureBookingServiceLimitViolated == true)
                    message = page.Localization.OccurrencePage.FutureBookingServiceLimitViolatedMessage;
                if (result.Result.ClientAgeViolated == true)
                    message = page.Localization.OccurrencePage.ClientAgeViolatedMessage;
                if (result.Result.StrikePeriodViolated == true)
                    message = page.Localization.OccurrencePage.StrikePeriodViolatedMessage;
                if (result.Result.SpotUnavailable == true)
                    message = page.Localization.OccurrencePage.SpotUnavailableMessage;
                if (result.Result.WaitListLimit == true)
                    message = page.Localization.OccurrencePage.WaitListLimitMessage;
                if (result.Result.WaitListNotEnabled == true)
                    message = page.Localization.OccurrencePage.WaitListNotEnabledMessage;
                if (result.Result.ClassHasAlreadyStartedViolation == true)
                    message = page.Localization.OccurrencePage.ClassHasAlreadyStartedViolationMessage;
                if (result.Result.LocationClientsLimitExcessViolated == true)
                    message = page.Localization.OccurrencePage.LocationClientsLimitExcessViolatedMessage;
                if (result.Result.LocationTrainersLimitExcessViolation == true)
                    message = page.Localization.OccurrencePage.LocationTrainersLimitExcessViolationMessage;
                if (result.Result.WaitingListConflicts == true)
                    message = page.Localization.OccurrencePage.WaitingListConflictsMessage;
                // Exactly one alert is shown on this path, whatever combination of flags is set.
                await page.DisplayAlert(title, message, page.Localization.OccurrencePage.Ok);
            }
        }
    }
}
