/*
 * Drives the description text box of a library package sidebar from the package view model in
 * DataContext. When DataContext changes, the code moves its PropertyChanged subscriptions from the
 * old package and its latest version to the new ones. If the package later swaps its LatestVersion
 * object, the version subscription is moved as well, so the box follows whichever version object
 * is current. Hyperlink clicks open their URL, and any other GoToPage command is passed up to the
 * parent element.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.Library;

public partial class LibraryPackageSidebarDetailsSection
{
    #region Construction

    public LibraryPackageSidebarDetailsSection()
    {
        // Subscribing before InitializeComponent means a DataContext assigned while the component
        // initializes is also handled.
        DataContextChanged += OnDataContextChanged;
        InitializeComponent();
    }

    #endregion

    #region Event Handlers

    private void GoToPageCommand_Executed(object? sender, ExecutedRoutedEventArgs e)
    {
        // Only a Hyperlink that has a NavigateUri is opened as a URL.
        if (e.OriginalSource is Hyperlink {NavigateUri: { } uri})
        {
            try
            {
                Documentation.OpenUrl(uri.ToString());
            }
            catch (Exception ex)
            {
                // An exception while opening the URL becomes a warning prompt instead of
                // propagating out of the command handler.
                Prompt.Warning(ex);
            }
        }
        else
        {
            // Re-executes GoToPage with the same parameter against the parent, so an element above
            // this section handles page navigation.
            NavigationCommands.GoToPage.Execute(e.Parameter, Parent as IInputElement);
        }
    }

    private void LatestVersion_OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only a Description change on the tracked version refreshes the box.
        if (e.HasProperty(LibraryPackageVersionViewModel.DescriptionProperty))
        {
            descriptionBox.Text = LibraryPackage?.LatestVersion.Description;
        }
    }

    private void LibraryPackage_OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.HasProperty(LibraryPackageViewModel.LatestVersionProperty))
        {
            // The unsubscribe, swap, subscribe and text refresh run together inside
            // ViewModelThreads.Invoke, so the old version's handler is removed before the new
            // version's handler is attached.
            ViewModelThreads.Invoke(() =>
            {
                _latestVersion?.PropertyChanged.Unsubscribe(LatestVersion_OnPropertyChanged);
                _latestVersion = LibraryPackage?.LatestVersion;
                _latestVersion?.PropertyChanged.Subscribe(LatestVersion_OnPropertyChanged);
                descriptionBox.Text = _latestVersion?.Description;
            });
        }
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is LibraryPackageViewModel oldPackage)
        {
            // The handler comes off the current version before the package handler is removed, so
            // no handler stays attached to the outgoing objects.
            _latestVersion?.PropertyChanged.Unsubscribe(LatestVersion_OnPropertyChanged);
            oldPackage.PropertyChanged.Unsubscribe(LibraryPackage_OnPropertyChanged);
        }

        if (e.NewValue is LibraryPackageViewModel newPackage)
        {
            newPackage.PropertyChanged.Subscribe(LibraryPackage_OnPropertyChanged);
            _latestVersion = newPackage.LatestVersion;
            _latestVersion.PropertyChanged.Subscribe(LatestVersion_OnPropertyChanged);

            descriptionBox.Text = newPackage.LatestVersion.Description;
        }
        else
        {
            // With no package view model as DataContext, the box is cleared.
            descriptionBox.Text = "";
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// The version object that currently holds LatestVersion_OnPropertyChanged; it is kept so that
    /// exact object can be unsubscribed after the package replaces it.
    /// </summary>
    private LibraryPackageVersionViewModel? _latestVersion;

    /// <summary>
    /// Null whenever DataContext is not a LibraryPackageViewModel.
    /// </summary>
    [CanBeNull]
    public LibraryPackageViewModel LibraryPackage => DataContext as LibraryPackageViewModel;

    #endregion
}
