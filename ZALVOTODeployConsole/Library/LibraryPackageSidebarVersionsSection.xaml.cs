/*
 * Resets UI automation peers for a package's version list. Changes to the package's Versions
 * collection restart the peer of VersionItems, and loading this control restarts its own peer. The
 * Versions subscription follows DataContext: it is removed from the old package and added to the
 * new one.
 */
using System.Windows;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.Library;

public partial class LibraryPackageSidebarVersionsSection
{
    #region Construction

    public LibraryPackageSidebarVersionsSection()
    {
        InitializeComponent();
    }

    #endregion

    #region Event Handlers

    private void This_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is LibraryPackageViewModel oldPackage)
        {
            // Without this removal, an earlier package would keep resetting this control's list
            // after DataContext moves on.
            oldPackage.Versions.Changed.Unsubscribe(Versions_Changed);
        }

        if (e.NewValue is LibraryPackageViewModel newPackage)
        {
            newPackage.Versions.Changed.Subscribe(Versions_Changed);
        }
    }

    private void This_Loaded(object sender, RoutedEventArgs e)
    {
        this.BeginResetAutomationPeer();
    }

    private void Versions_Changed(object? sender, NotifyListChangedEventArgs<LibraryPackageVersionViewModel> e)
    {
        VersionItems.BeginResetAutomationPeer();
    }


    #endregion

    #region Properties

    /// <summary>
    /// A hard cast: it returns null for a null DataContext and throws for any other type.
    /// </summary>
    public LibraryPackageViewModel LibraryPackage => (LibraryPackageViewModel)DataContext;

    #endregion
}
