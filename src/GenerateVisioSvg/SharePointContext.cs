using System;
using System.Net;
using System.Security;
using Microsoft.SharePoint.Client;

namespace GenerateVisioSvg
{
    internal static class SharePointContext
    {
        /// <summary>
        /// A client for the site, signed in the way the options' mode says. In Claims mode the
        /// browser sign-in runs first and its cookies go with every request.
        /// </summary>
        public static ClientContext GetAuthenticatedClient(ISharePointPublishOptions options)
        {
            var cc = new ClientContext(options.SiteUrl);
            switch (options.AuthenticationMode)
            {
                case AuthenticationMode.Default:
                    if (string.IsNullOrEmpty(options.UserName))
                    {
                        cc.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                    else
                    {
                        // DOMAIN\user gives the domain and the user; a name without a domain is used as it is.
                        string[] parts = options.UserName.Split('\\');
                        cc.Credentials = parts.Length == 2
                            ? new NetworkCredential(parts[1], options.Password, parts[0])
                            : new NetworkCredential(options.UserName, options.Password);
                    }
                    break;
                case AuthenticationMode.SharePointOnline:
                    var password = new SecureString();
                    foreach (char c in options.Password) password.AppendChar(c);
                    cc.Credentials = new SharePointOnlineCredentials(options.UserName, password);
                    break;
                case AuthenticationMode.Anonymous:
                    cc.AuthenticationMode = ClientAuthenticationMode.Anonymous;
                    break;
                case AuthenticationMode.Forms:
                    cc.AuthenticationMode = ClientAuthenticationMode.FormsAuthentication;
                    cc.FormsAuthenticationLoginInfo = new FormsAuthenticationLoginInfo(options.UserName, options.Password);
                    break;
                case AuthenticationMode.Claims:
                    var login = new LoginForm(options.SiteUrl);
                    if (!login.Login()) throw new Exception(login.ErrorMessage);
                    cc.ExecutingWebRequest += (sender, e) => e.WebRequestExecutor.WebRequest.CookieContainer = login.CookieContainer;
                    break;
            }
            return cc;
        }
    }
}
