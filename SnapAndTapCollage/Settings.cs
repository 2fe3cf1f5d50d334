using Microsoft.Phone.Marketplace;

namespace SnapAndTapCollage
{
    /// <summary>
    /// The app's shared state: the template lists and the user's choice, the Facebook profile, the
    /// collage service's values and the addresses the pages open.
    /// </summary>
    public static class Settings
    {
        public static ITemplateManager TemplateManager { get; set; }
        public static string SelectedTemplateName { get; set; }
        public static TemplateImage SelectedTemplateImage { get; set; }

        /// <summary>
        /// The isolated-storage file holding the Settings element with the SelectedTemplate name.
        /// </summary>
        public const string SettingsFilePath = "Settings.xml";

        /// <summary>
        /// The promo's name on the promo server.
        /// </summary>
        public const string AppName = "SnapAndTapCollage";

        /// <summary>
        /// Asks the store's licence each time, so a purchase counts at once.
        /// </summary>
        public static bool IsTrial
        {
            get { return new LicenseInformation().IsTrial(); }
        }

        public static string FBAccessToken { get; set; }
        public static string FBName { get; set; }
        public static string FBID { get; set; }
        public static string FBFirstName { get; set; }
        public static string FBLastName { get; set; }

        public const string ServiceToken = "YOUR_SERVICE_TOKEN";
        public static string LastPostedCollageId { get; set; }
        public const double ServiceResolutionWidth = 1024;
        public const double ServiceResolutionHeight = 768;

        public const string ImageUrlPrefix = "http://www.tapcollage.example/images/";
        public const string ArticleUrlPrefix = "http://www.tapcollage.example/en-us/";
        public const string TwitterUrl = "http://twitter.example/tapcollage";
        public const string TapCollageComUrl = "http://www.tapcollage.example/";
        public const string AboutWebsite = "http://www.tapcollage.example/en-us/about";
    }
}
