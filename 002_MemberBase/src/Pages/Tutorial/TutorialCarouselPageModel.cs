/*
 * Plain data holder pairing a Title string with a Text string.
 */
namespace Member.Base.Pages.Tutorial
{
	public class TutorialCarouselPageModel
	{
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
