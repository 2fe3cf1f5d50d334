using System;

namespace SnapAndTapCollage
{
    /// <summary>
    /// Carries the access token that FacebookLogin read from the sign-in redirect.
    /// </summary>
    public class LoggedInEventArgs : EventArgs
    {
        public string AccessToken { get; set; }
    }
}
