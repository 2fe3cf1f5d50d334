/*
 * Signs a user in to Facebook through an embedded browser and hands back an OAuth access token.
 * The constructor builds a login address that asks for a token in the reply and the publish_stream
 * permission, puts a WebBrowser into the given panel and opens that address. Each finished
 * navigation is checked for an OAuth result. On success it stores the token, raises LoggedIn and
 * collapses the browser; on a refusal it shows the reason in a message box. Pages whose address
 * does not parse as a result are passed over, so the user can move through the login screens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Facebook;
using Microsoft.Phone.Controls;

namespace SnapAndTapCollage
{
    public class FacebookLogin
    {
        public event EventHandler<LoggedInEventArgs> LoggedIn;

        private string _accessToken;
        private WebBrowser _webBrowser;

        public FacebookLogin(Panel container)
        {
            _webBrowser = new WebBrowser();

            string appId = "YOUR_FACEBOOK_APP_ID";
            string[] extendedPermissions = new string[] { "publish_stream" };

            FacebookOAuthClient oauthClient = new FacebookOAuthClient() { AppId = appId };

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("response_type", "token");
            parameters.Add("display", "touch");

            // With the single permission here the scope value is just publish_stream; several
            // permissions would be joined with commas.
            if (extendedPermissions != null && extendedPermissions.Length > 0)
            {
                StringBuilder scope = new StringBuilder();
                scope.Append(string.Join(",", extendedPermissions));
                parameters["scope"] = scope.ToString();
            }

            Uri loginUrl = oauthClient.GetLoginUrl(parameters);

            container.Children.Add(_webBrowser);
            // The handler is attached before Navigate so that the navigation to the login page,
            // and every one after it, is seen.
            _webBrowser.Navigated += new EventHandler<NavigationEventArgs>(webBrowser_Navigated);
            _webBrowser.Navigate(loginUrl);
        }

        private void webBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            FacebookOAuthResult oauthResult;
            if (FacebookOAuthResult.TryParse(e.Uri.AbsoluteUri, out oauthResult))
            {
                if (oauthResult.IsSuccess)
                {
                    _accessToken = oauthResult.AccessToken;
                    RaiseLoggedIn(_accessToken);
                    _webBrowser.Visibility = Visibility.Collapsed;
                }
                else
                {
                    string errorDescription = oauthResult.ErrorDescription;
                    string errorReason = oauthResult.ErrorReason;
                    MessageBox.Show(errorReason + " " + errorDescription);
                }
            }
        }

        public void RaiseLoggedIn(string accessToken)
        {
            if (LoggedIn != null)
            {
                LoggedIn(this, new LoggedInEventArgs() { AccessToken = accessToken });
            }
        }
    }
}
