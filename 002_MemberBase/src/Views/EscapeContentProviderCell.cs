using System;
using System.Windows.Input;
using App.Platform.Ioc;
using Member.Base.Api.Models.Serialize.Club;
using Xamarin.Forms;

namespace Member.Base.Views
{
    /// <summary>
    /// Tile of one content provider in the Escape grid: its image behind its title. A tap runs
    /// Command with the provider shown.
    /// </summary>
    [Provides(typeof(EscapeContentProviderCell))]
    public class EscapeContentProviderCell : ContentView
    {
        protected Image ProviderImage { get; set; }
        protected EscapeTitleLabel TitleLabel { get; set; }

        public ICommand Command { get; set; }
        public Lookup Model { get; private set; }

        public EscapeContentProviderCell()
        {
            ProviderImage = new Image { StyleClass = new[] { "EscapeContentProviderCellImage" }, Aspect = Aspect.AspectFill };
            TitleLabel = new EscapeTitleLabel();

            Content = new Grid
            {
                StyleClass = new[] { "EscapeContentProviderCell" },
                Children = { ProviderImage, TitleLabel }
            };

            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Command?.Execute(Model)) });
        }

        public void OnModelUpdated(object model)
        {
            Model = model as Lookup;
            TitleLabel.Text = Model?.Title;
            // Reset when there is no image, so a reused tile shows no stale picture.
            ProviderImage.Source = string.IsNullOrEmpty(Model?.ImageUrl) ? null : ImageSource.FromUri(new Uri(Model.ImageUrl));
        }
    }
}
