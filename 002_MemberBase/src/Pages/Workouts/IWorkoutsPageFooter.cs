namespace Member.Base.Pages.Workouts
{
    /// <summary>
    /// A view shown under the workouts grid when an app registers one.
    /// </summary>
    public interface IWorkoutsPageFooter
    {
    }
}
