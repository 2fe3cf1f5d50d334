// Stand-in of Microsoft.Phone.Tasks, Microsoft.Phone.Marketplace and Microsoft.Xna.Framework.Media:
// tasks launch nothing; Show() records the task in the device's log.
using System;
using System.IO;
using PhoneStandIn;

namespace Microsoft.Phone.Tasks
{
    /// <summary>
    /// Every task class here only logs itself through Device.Record when shown and starts nothing,
    /// unlike the phone, where Show leaves the app for the marketplace, browser or mail app.
    /// </summary>
    public enum MarketplaceContentType { Applications, Music }
    public enum TaskResult { None, OK, Cancel }

    public class TaskEventArgs : EventArgs
    {
        public TaskResult TaskResult { get; set; }
    }

    public class PhotoResult : TaskEventArgs
    {
        public Stream ChosenPhoto { get; set; }
    }

    public class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }
        public MarketplaceContentType ContentType { get; set; }
        public void Show() { Device.Record(this); }
    }

    public class MarketplaceReviewTask
    {
        public void Show() { Device.Record(this); }
    }

    public class WebBrowserTask
    {
        public Uri Uri { get; set; }
        public string URL { get; set; }
        public void Show() { Device.Record(this); }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public void Show() { Device.Record(this); }
    }

    /// <summary>Completes with the photo picked on the device, else with TaskResult.Cancel.</summary>
    public class PhotoChooserTask
    {
        public bool ShowCamera { get; set; }
        public event EventHandler<PhotoResult> Completed;

        /// <summary>
        /// Raises Completed at once, inside Show, with the picked file's bytes or Cancel. On the
        /// phone, the chooser opens and Completed comes only after the app is resumed.
        /// </summary>
        public void Show()
        {
            Device.Record(this);
            string file = Device.PickedPhoto;
            Device.PickedPhoto = null;
            var result = file == null
                ? new PhotoResult { TaskResult = TaskResult.Cancel }
                : new PhotoResult { TaskResult = TaskResult.OK, ChosenPhoto = new MemoryStream(File.ReadAllBytes(file)) };
            Completed?.Invoke(this, result);
        }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store's licence: trial. Only a test can make it answer paid.</summary>
    public class LicenseInformation
    {
        internal static bool Paid;

        /// <summary>
        /// Answers from the static Paid flag alone, trial until a test sets it, unlike the phone,
        /// where the store's licence for the app decides.
        /// </summary>
        public bool IsTrial() { return !Paid; }
    }
}

namespace Microsoft.Xna.Framework.Media
{
    public class MediaLibrary
    {
        /// <summary>Writes the picture into the device's Pictures folder.</summary>
        public void SavePicture(string name, Stream source)
        {
            Directory.CreateDirectory(Device.PicturesFolder);
            string path = Path.Combine(Device.PicturesFolder, name + ".jpg");
            using (var file = File.Create(path)) source.CopyTo(file);
            Device.Record("Picture saved: " + path);
        }
    }
}
