/*
 * Shows the rating prompt on every third workout and zeroes the booking count when the user picks
 * later.
 */
using App.Platform.Ioc;

namespace Member.Garlezo
{
    /// <summary>
    /// Gets a rate me manager.
    /// </summary>
    [Provides(typeof(Member.Base.RateMe), Singleton = true)]
    public class RateMe : Member.Base.RateMe
    {
        /// <inheritdoc />
        protected override bool ShouldShowAlert()
        {
            // This is true for workout counts 1, 4, 7 and so on. For example, 4 gives (4 - 1) % 3
            // == 0, while 0 gives -1 % 3 == -1, so it is false.
            if ((this.settings.WorkoutCount - 1) % 3 == 0)
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        protected override void LaterButtonAction()
        {
            this.settings.BookingCount = 0;
        }
    }
}
