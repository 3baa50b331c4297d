// Stands in for Microsoft.AppCenter's AppCenterException.
using System;

namespace Microsoft.AppCenter
{
    public class AppCenterException : Exception
    {
        public AppCenterException(string message) : base(message)
        {
        }
    }
}
