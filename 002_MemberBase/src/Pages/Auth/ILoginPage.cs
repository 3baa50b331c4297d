/*
 * Declares what a login page must offer: screen locking, handlers for the login result, a version
 * check and login by email.
 */
namespace Member.Base.Pages.Auth
{
    using Member.Base.Api.Models.Sessions.SwitchAccount;
    using System.Threading.Tasks;
    
    public interface ILoginPage
    {
        void LockScreen();
        void UnlockScreen();
        void OnLoginFailed();
        Task OnLoginSucceeded(Response response);
        Task CheckForNewVersion();
        void BackdoorLoginAsUser(string email);
    }
}
