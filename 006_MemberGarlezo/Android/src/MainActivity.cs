[assembly: Xamarin.Forms.Dependency(typeof(Member.Base.Android.Services.DependencyRegistrator))]

namespace Member.Garlezo.Android
{
    /// <summary>
    /// The Garlezo app's activity (the launcher in AndroidManifest.xml): the member app's activity
    /// running the Garlezo application.
    /// </summary>
    public class MainActivity : Member.Base.Android.MainActivity
    {
        protected override void InitializeApp()
        {
            FormsApplication = new Member.Garlezo.Application();
        }
    }
}
