namespace App.Platform.Forms.FSS.Renderers
{
    /// <summary>
    /// Marks the image property that draws an element's icon.
    /// </summary>
    public interface IIcon
    {
    }
}
