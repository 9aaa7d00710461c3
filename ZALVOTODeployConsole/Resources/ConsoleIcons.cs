/*
 * Loads the console's main icon and splash background once, from WPF pack resources under Images,
 * and exposes them as frozen bitmap sources. The static constructor first makes sure a WPF
 * Application exists, because pack application URIs are resolved against the running application's
 * resources. If creating the application throws, the error is logged as a warning and both images
 * stay null. Each loader also returns null on any exception.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using QuabeNix.Diagnostics;
using QuabeNix.Resources;

#endregion

namespace QuabeNix.ZALVOTODeploy.Resources
{
    [PublicAPI]
    public static class ConsoleIcons
    {
        #region Fields

        private static readonly BitmapSource _mainIcon;

        private static readonly BitmapSource _splashBackground;

        #endregion

        #region Constructors

        static ConsoleIcons()
        {
            try
            {
                if (System.Windows.Application.Current == null)
                {
                    // Instantiating an application is important for loading application resources.
                    new System.Windows.Application();
                }
            }
            catch (Exception e)
            {
                Log.Current.Warning(e);
                // Returning here skips both loads, so MainIcon and SplashBackground both return
                // null.
                return;
            }

            _mainIcon = GetIcon("MainIcon.ico");
            _splashBackground = GetPng("SplashBackground.png");
        }

        #endregion

        #region Properties

        [NotNull]
        public static BitmapSource MainIcon { get => _mainIcon; }

        [NotNull]
        public static BitmapSource SplashBackground { get => _splashBackground; }

        #endregion

        #region Methods

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private static BitmapImage GetPng(string name)
        {
            try
            {
                var ret = new BitmapImage(GetUri(name));
                // Freezing makes the bitmap read-only, so it can be shared across threads and
                // elements.
                ret.Freeze();
                return ret;
            }
            catch (Exception)
            {
                return null;
            }
        }

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private static BitmapSource GetIcon(string name)
        {
            try
            {
                // The .ico is read as a raw resource stream and converted through a System.Drawing
                // Icon, since it is not loaded directly as a BitmapImage.
                var info = System.Windows.Application.GetResourceStream(GetUri(name));
                Assertion.NotNull(info);
                // The stream and the Icon are both disposed once the conversion inside the block
                // returns.
                using (info.Stream)
                using (var icon = new Icon(info.Stream))
                {
                    return icon.ToBitmapSource();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static Uri GetUri(string name) => new Uri("pack://application:,,,/Images/{0}".FormatWith(name), UriKind.RelativeOrAbsolute);

        #endregion
    }
}
