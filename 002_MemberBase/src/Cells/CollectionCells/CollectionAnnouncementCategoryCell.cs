/*
 * Displays an announcement category as a collection cell whose grid holds a logo image, an escaped
 * title label and a loading layout that wraps a star button. SetupUI builds these views, and
 * OnModelUpdated fills them from an Index model and styles the button. A tap on the button sends a
 * star request for the opposite state. Only a completed response flips the model's Starred flag.
 * Both paths pass through UpdateStyles, which maps Starred to the button's style class.
 */
using System;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using Member.Base.Api;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Member.Base.Api.Models.Stars.Touch;
using Member.Base.Views;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.AnnouncementCategory.Index;

namespace Member.Base.Cells.CollectionCells
{
    [Provides(typeof(CollectionAnnouncementCategoryCell))]
    public class CollectionAnnouncementCategoryCell : CollectionViewCell
	{
		protected Grid LayoutCell;
		protected Image AnnouncementImage;
		private EscapeTitleLabel _title;
		protected LoadingStackLayout LoadingLayout { get; set; }
		protected Button StarButton { get; set; }

		protected override void SetupUI()
		{
			base.SetupUI();

			StarButton = new Button
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Command = new Command(StarButtonClick)
			};

			// The loading layout wraps the button so that WaitFor in StarButtonClick can show
			// progress over it while the request runs.
			LoadingLayout = new LoadingStackLayout { Children = { StarButton } };
			LoadingLayout.SetStyleClass("CollectionAnnouncementCategoryCellLoadingLayout");

			LayoutCell = new Grid();
			LayoutCell.SetStyleClass("CollectionAnnouncementCategoryCellContent");

			AnnouncementImage = new Image();
			AnnouncementImage.SetStyleClass("CollectionAnnouncementCategoryCellImage");

			_title = new EscapeTitleLabel();

			// No row or column is set, so all three children share the grid's first cell. Later
			// children draw on top, which puts the star button above the image and title.
			LayoutCell.Children.Add(AnnouncementImage);
			LayoutCell.Children.Add(_title);
			LayoutCell.Children.Add(LoadingLayout);

			Content = LayoutCell;
		}

		protected override void OnModelUpdated(object model)
		{
			// Any model that is not an Index is ignored, and the cell keeps whatever it showed
			// before.
			var announcementCategory = model as Index;
			if (announcementCategory != null)
			{
				_title.Text = announcementCategory.Title;
				// A null or empty LogoUrl clears the image, so no earlier logo remains. A value
				// that is not an absolute URL makes new Uri throw.
				if(string.IsNullOrEmpty(announcementCategory.LogoUrl))
				{
					AnnouncementImage.Source = string.Empty;
				}
				else
				{
					AnnouncementImage.Source = ImageSource.FromUri(new Uri(announcementCategory.LogoUrl));
				}

				UpdateStyles(announcementCategory);
			}
		}

		async void StarButtonClick()
		{
		    // Does nothing when the current model is not an Index.
		    if (!(Model is Index index)) return;
		    // The request asks for the opposite of the current state. Starred flips and the button
		    // restyles only on a Completed status, so a failed call leaves the cell unchanged.
		    var response = await LoadingLayout.WaitFor(new StarsController().StarAnnouncementCategory(index.Id, !index.Starred));

		    if(response.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
		    {
		        index.Starred = !index.Starred;
		        UpdateStyles(index);
		    }
		}

		void UpdateStyles(Index announcementCategory)
		{
			// Skips styling when StarButton has not been created.
			if (StarButton != null)
			{
				StarButton.SetStyleClass(announcementCategory.Starred ? "CollectionViewButtonStarred" : "CollectionViewButtonUnStarred");
			}
		}
	}
}
