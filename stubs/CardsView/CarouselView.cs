// Stands in for CardsView's PanCardView.CarouselView: the cards view laid out as a carousel.
namespace PanCardView
{
    public class CarouselView : CardsView
    {
    }
}
