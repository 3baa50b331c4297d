namespace App.Platform.Api.Network
{
    /// <summary>
    /// Stands for "no request body" where a request message type is expected.
    /// </summary>
    public interface IVoidMessage
    {
    }
}
