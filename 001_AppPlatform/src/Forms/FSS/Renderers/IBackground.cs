namespace App.Platform.Forms.FSS.Renderers
{
    /// <summary>
    /// Marks the image property that draws an element's background image.
    /// </summary>
    public interface IBackground
    {
    }
}
