/*
 * Plain settings object holding two token strings, a login and a password.
 */
namespace Member.Base.Models.Settings
{
    public class RememberMe
    {
        public string BrasaliaToken { get; set; }
        public string ExternalToken { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
