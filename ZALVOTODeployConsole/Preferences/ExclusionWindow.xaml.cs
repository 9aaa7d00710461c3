/*
 * Code-behind for the exclusion list window: it shows a status line with the count of selected
 * exclusions against the total, and opens a repository folder in Explorer. Open shows the window
 * only outside free licence mode and reuses an already open instance, so at most one is normally
 * on screen. The constructor hooks Loaded before InitializeComponent, so the first status message
 * is computed once the grid exists, then restores the saved window size.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.DevEx;
using QuabeNix.General;
using QuabeNix.License;
using QuabeNix.ZALVOTODeploy.RBAC;
using QuabeNix.RBAC;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
  public partial class ExclusionWindow
  {
    /// <summary>
    /// The read-only key lets only this class set the status message; the public static property
    /// below exposes just the DependencyProperty for bindings.
    /// </summary>
    [NotNull]
    private static readonly DependencyPropertyKey _exceptionListStatusMessageProperty =
      DependencyProperty.RegisterReadOnly(
        nameof(ExceptionListStatusMessage),
        typeof(string),
        typeof(ExclusionWindow),
        new FrameworkPropertyMetadata(null));

    [NotNull]
    public ExclusionsCollection SelectedExclusions { get; } = new ExclusionsCollection();

    private ExclusionWindow()
    {
      Loaded += (s, e) =>
      {
        UpdateStatusMessage();
      };

        InitializeComponent();

      // The settings object is disposed right after the size is read; reading it before the window
      // is shown lets the stored size apply from the start.
      using(var settings = this.Settings())
      {
        settings.ReadWindowSize(this);
      };
    }

    public string ExceptionListStatusMessage
    {
      get => (string)GetValue(ExceptionListStatusMessageProperty);
      private set => SetValue(_exceptionListStatusMessageProperty, value);
    }

    [NotNull]
    public static DependencyProperty ExceptionListStatusMessageProperty =>
      _exceptionListStatusMessageProperty.DependencyProperty;

    /// <summary>
    /// Each grid selection change recomputes the status text, so it stays in step with the
    /// selection.
    /// </summary>
    private void ExceptionList_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
    {
      UpdateStatusMessage();
    }

    public static void Open()
    {
      if (ProductLicenseViewModel.Current.IsNotFreeMode)
      {
        // An existing ExclusionWindow among the application's windows is brought to the front
        // instead of creating a second one.
        var window = System.Windows.Application.Current.Windows
                       .OfType<ExclusionWindow>()
                       .FirstOrDefault() ??
                     new ExclusionWindow();
        window.Show();
        window.Activate();
      }
    }

    private void OpenRepoDirectoryInExplorer_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // Leading backslashes are trimmed because Path.Combine returns the second argument unchanged
      // when it is rooted, which would drop the repository path.
      var path = Path.Combine(
        RepositorySettingsViewModel.Current.ExpandedPath,
        e.Parameter.AsString().TrimStart('\\'));

      // For a file path, its parent directory is opened, since Explorer is given a folder.
      if (path.SafeFileExists())
      {
        path = path.TryGetDirectoryName();
      }
      if (path.IsNotEmpty() && path.SafeDirectoryExists())
      {
        Process.Start("explorer", path.SurroundWithQuotes());
      }
    }

    private void UpdateStatusMessage()
    {
      var selectedItems = _exclusionListView.Grid.SelectedItems;

      // The first count is the grid's selected rows and the second is the whole exclusion list,
      // for example 2 of 15.
      ExceptionListStatusMessage = SharedStrings.Display_Items_Selected.FormatWith(
        selectedItems.Count,
        RepositorySettingsViewModel.Current.ExclusionList.Count);
    }
  }
}
