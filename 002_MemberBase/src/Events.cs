/*
 * Static login and logout notifications. Each event starts with an empty handler, so the Fire
 * methods can invoke it without a null check even when nothing has subscribed.
 */
using App.Platform;

namespace Member.Base
{
    public class Events
    {
        public delegate void NoParamsEventHandler();
        
        public static event NoParamsEventHandler UserLogIn = () => {};
        public static event NoParamsEventHandler UserLogOut = () => {};

        public static void FireUserLogIn()
        {
            UserLogIn();
        }

        public static void FireUserLogOut()
        {
            UserLogOut();
        }
    }
}
