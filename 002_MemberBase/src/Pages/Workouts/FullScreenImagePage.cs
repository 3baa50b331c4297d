using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Pages.Workouts
{
    /// <summary>
    /// Shows the image source given as the intent on the whole page; a tap closes it.
    /// </summary>
    [Provides(typeof(FullScreenImagePage))]
    public class FullScreenImagePage : AsyncPage<object>
    {
        public Image Image { get; set; }

        protected override void SetupUI()
        {
            Image = new Image { Aspect = Aspect.AspectFit };
            Image.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => await Navigation.PopAsync()) });

            Content = Image;
        }

        protected override void OnPageLoaded()
        {
            Image.Source = Intent as ImageSource;
        }
    }
}
