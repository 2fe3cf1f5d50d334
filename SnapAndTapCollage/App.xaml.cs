using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace SnapAndTapCollage
{
    public partial class App : Application
    {
        /// <summary>
        /// The frame that hosts the app's pages; the phone navigates it to the default task page.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
        }

        /// <summary>
        /// The frame becomes the visual root once the first page is shown.
        /// </summary>
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            if (RootVisual != RootFrame)
            {
                RootVisual = RootFrame;
            }
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
