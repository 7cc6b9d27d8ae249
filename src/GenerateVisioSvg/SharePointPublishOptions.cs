/*
 * Holds the options for one SharePoint publish: the site, the sign-in, the libraries and the web
 * part page settings. They are exposed to COM only through ISharePointPublishOptions. A new
 * instance starts from the site, user, authentication mode and libraries last saved in the user
 * settings. CopyBasicData moves the page and web part values from one options object to another.
 */
using System;
using System.Runtime.InteropServices;

namespace GenerateVisioSvg
{
    [ComVisible(true)]
    [Guid("3F6B2D84-7C1A-4E59-A0D3-8B4E6C2F1A97")]
    public interface ISharePointPublishOptions
    {
        string SiteUrl { get; set; }
        AuthenticationMode AuthenticationMode { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        bool SavePassword { get; set; }
        string PagesLibrary { get; set; }
        string AssetsLibrary { get; set; }
        bool EnableWebPartPage { get; set; }
        bool EnableWebPartHeight { get; set; }
        bool EnableWebPartWidth { get; set; }
        bool EnableWebPartTitle { get; set; }
        string WebPartTitle { get; set; }
        string WebPartPageTitle { get; set; }
        bool UseModernPage { get; set; }
        bool LeftNavLink { get; set; }
        bool TopNavLink { get; set; }
        int WebPartHeight { get; set; }
        int WebPartWidth { get; set; }
    }

    /// <summary>
    /// With ClassInterfaceType.None, COM clients see only ISharePointPublishOptions and no
    /// generated class interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("B8E1C5F2-4D7A-4B36-9E20-5A3F7D1C8E64")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SharePointPublishOptions : ISharePointPublishOptions
    {
        public SharePointPublishOptions()
        {
            // This prefills the last saved site and sign-in; the password comes from the
            // credential store when the dialog opens.
            this.SiteUrl = Properties.Settings.Default.SharePointUrl;
            this.UserName = Properties.Settings.Default.SharePointUserName;
            // The stored number is cast as it is. A number outside the enum gives an undefined
            // AuthenticationMode value instead of an error.
            this.AuthenticationMode = (AuthenticationMode) Properties.Settings.Default.SharePointAuthentication;
            this.PagesLibrary = Properties.Settings.Default.SharePointPagesLibrary;
            this.AssetsLibrary = Properties.Settings.Default.SharePointAssetsLibrary;
        }

        public string SiteUrl { get; set; }
        public AuthenticationMode AuthenticationMode { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool SavePassword { get; set; }
        public string PagesLibrary { get; set; }
        public string AssetsLibrary { get; set; }
        public bool EnableWebPartPage { get; set; }
        public bool EnableWebPartHeight { get; set; }
        public bool EnableWebPartWidth { get; set; }
        public bool EnableWebPartTitle { get; set; }
        public string WebPartTitle { get; set; }
        public string WebPartPageTitle { get; set; }
        public bool UseModernPage { get; set; }
        public bool LeftNavLink { get; set; }
        public bool TopNavLink { get; set; }
        /// <summary>
        /// Height and width start at 0 and every Enable flag at false, because the constructor does
        /// not set them.
        /// </summary>
        public int WebPartHeight { get; set; }
        public int WebPartWidth { get; set; }

        /// <summary>
        /// Copies the values that the advanced settings dialog edits; the site, mode and
        /// credentials stay as they are.
        /// </summary>
        public static void CopyBasicData(ISharePointPublishOptions target, ISharePointPublishOptions source)
        {
            // Values are copied as they are, including titles and sizes whose Enable flag is off;
            // nothing is checked or defaulted. A null target or source throws at this first line.
            target.EnableWebPartPage = source.EnableWebPartPage;
            target.EnableWebPartHeight = source.EnableWebPartHeight;
            target.EnableWebPartWidth = source.EnableWebPartWidth;
            target.EnableWebPartTitle = source.EnableWebPartTitle;
            target.WebPartTitle = source.WebPartTitle;
            target.WebPartPageTitle = source.WebPartPageTitle;
            target.UseModernPage = source.UseModernPage;
            target.LeftNavLink = source.LeftNavLink;
            target.TopNavLink = source.TopNavLink;
            // The libraries are copied too, so the source's libraries replace the ones the
            // target's constructor took from the saved settings.
            target.AssetsLibrary = source.AssetsLibrary;
            target.PagesLibrary = source.PagesLibrary;
            target.WebPartHeight = source.WebPartHeight;
            target.WebPartWidth = source.WebPartWidth;
        }
    }
}
