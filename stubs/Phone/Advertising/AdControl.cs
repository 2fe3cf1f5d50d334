// Stand-in of the Microsoft Advertising SDK, which no registry serves here: the ad control is a plain
// control with its ErrorOccurred event; it shows no ads.
using System;
using System.Windows.Controls;

namespace Microsoft.Advertising
{
    public class AdErrorEventArgs : EventArgs
    {
        public Exception Error { get; set; }
    }
}

namespace Microsoft.Advertising.Mobile.UI
{
    public class AdControl : Control
    {
        public string ApplicationId { get; set; }
        public string AdUnitId { get; set; }
        public event EventHandler<AdErrorEventArgs> ErrorOccurred;
    }
}
