/*
 * Defines a modal dialog that reports the outcome of a package import. It counts packages not
 * found, packages needing a Pro license and packages needing an Enterprise license. Open is the
 * entry point: it builds the window, assigns the three counts, and shows it through ShowDialog
 * with ProductApplication.ActiveWindow. The counts are dependency properties that default to zero.
 * A button handler opens the update check window.
 */
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.License;
using QuabeNix.Updating;

namespace QuabeNix.ZALVOTODeploy.Library;

/// <summary>
/// Interaction logic for PackageImportResultWindow.xaml
/// </summary>
[PublicAPI]
internal partial class PackageImportResultWindow
{
    #region Construction

    public PackageImportResultWindow()
    {
        InitializeComponent();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Splits a message around licensePlaceholder into three text blocks. The part before the
    /// placeholder goes to prefix, the part after it goes to suffix, and link shows the display
    /// text of the required license for licenseMode.
    /// </summary>
    private void ParseRequiredLink(string                text,
                                   string                licensePlaceholder,
                                   TextBlock             prefix,
                                   TextBlock             link,
                                   TextBlock             suffix,
                                   AALicenseMode         licenseMode)
    {
        if (text.Contains(licensePlaceholder))
        {
            prefix.Text = text.SubstringBefore(licensePlaceholder);
            suffix.Text = text.SubstringAfter(licensePlaceholder);
            // The link text comes from ProductLicense rather than from the message, so the license
            // name is whatever ProductLicense reports for this mode.
            link.Text = ProductLicense.GetRequiredLicenseDisplayText(licenseMode, false);
        }
        else
        {
            // Without the placeholder, all three blocks are emptied rather than showing the raw
            // text, so a message that lacks a slot for the license shows nothing.
            prefix.Text = link.Text = suffix.Text = "";
        }
    }

    public int EnterpriseRequiredCount { get { return this.GetValue <int> (EnterpriseRequiredCountProperty); } set { SetValue (EnterpriseRequiredCountProperty, value); } }

    public int NotFoundCount { get { return this.GetValue <int> (NotFoundCountProperty); } set { SetValue (NotFoundCountProperty, value); } }

    public int ProRequiredCount { get { return this.GetValue <int> (ProRequiredCountProperty); } set { SetValue (ProRequiredCountProperty, value); } }

    /// <summary>
    /// The counts are set in the initializer before ShowDialog, so they already hold their values
    /// when the dialog appears.
    /// </summary>
    public static void Open(int notFoundCount, int proRequiredCount, int enterpriseRequiredCount)
    {
        new PackageImportResultWindow()
        {
            NotFoundCount = notFoundCount
        ,   ProRequiredCount = proRequiredCount
        ,   EnterpriseRequiredCount = enterpriseRequiredCount
        }.ShowDialog(ProductApplication.ActiveWindow);
    }

    #endregion

    #region Event Handlers

    private void UpdateCheck_Click(object? sender, RoutedEventArgs e)
    {
        UpdateCheckWindow.Open();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Backing store for EnterpriseRequiredCount; its default is 0, so a window created without
    /// Open shows zero for every count.
    /// </summary>
    [NotNull]
    public static readonly DependencyProperty EnterpriseRequiredCountProperty = DependencyProperty.Register(nameof (EnterpriseRequiredCount)
                                                                                                            ,   typeof (int)
                                                                                                            ,   typeof (PackageImportResultWindow)
                                                                                                            ,   new FrameworkPropertyMetadata (0));

    [NotNull]
    public static readonly DependencyProperty NotFoundCountProperty = DependencyProperty.Register(nameof (NotFoundCount)
                                                                                                 ,   typeof (int)
                                                                                                 ,   typeof (PackageImportResultWindow)
                                                                                                 ,   new FrameworkPropertyMetadata (0));

    [NotNull]
    public static readonly DependencyProperty ProRequiredCountProperty = DependencyProperty.Register(nameof (ProRequiredCount)
                                                                                                   ,   typeof (int)
                                                                                                   ,   typeof (PackageImportResultWindow)
                                                                                                   ,   new FrameworkPropertyMetadata (0));

    #endregion
}
