/*
 * Builds a menu of folder-exclusion commands for the one selected unused file: each directory
 * prefix of that file's path becomes an item bound to the current repository settings'
 * ExcludeFolder command. Assigning SelectedUnusedFiles subscribes to that collection's Changed
 * event and refreshes at once, and every later change rebuilds ItemsSource through GetMenuItems.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Bars;
using QuabeNix.Containers;
using QuabeNix.Reports;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
  public class ExcludeFolderMenu : MenuBarMenu
  {
    /// <summary>
    /// The change callback attaches the refresh logic, so binding this property is what fills the
    /// menu.
    /// </summary>
    [NotNull]
    public static readonly DependencyProperty SelectedUnusedFilesProperty =
      DependencyProperty.Register(nameof(SelectedUnusedFiles), typeof(UnusedFilesCollection), typeof(ExcludeFolderMenu),
        new FrameworkPropertyMetadata(null, OnSelectedUnusedFilesChanged));

    public ExcludeFolderMenu()
    {
      Text = DeployAppStrings.Menu_Exclude_Directory;
    }

    public UnusedFilesCollection SelectedUnusedFiles
    {
      get => (UnusedFilesCollection) GetValue(SelectedUnusedFilesProperty);
      set => SetValue(SelectedUnusedFilesProperty, value);
    }

    [CanBeNull]
    public static List<ExcludeFolderMenuItem> GetMenuItems(UnusedFilesCollection selectedUnusedFiles)
    {
      // Null is returned for no selection or a multi-selection, so the menu gets no items unless
      // exactly one file is selected.
      if ((selectedUnusedFiles is null) || selectedUnusedFiles.Count != 1)
      {
        return null;
      }
      var unusedFileView = selectedUnusedFiles.FirstOrDefault();

      if (unusedFileView is null)
      {
        return null;
      }
      var result = new List<ExcludeFolderMenuItem>();

      var path = unusedFileView.DirectoryFileName;

      // Each backslash position cuts a prefix that keeps its trailing slash; for example, if the
      // indexes for "\bin\debug\a.dll" are 0, 4 and 10, the prefixes are "\", "\bin\" and
      // "\bin\debug\".
      foreach (var slashIndex in path.AllIndexesOf(@"\"))
      {
        var directory = path.Substring(0, slashIndex + 1);
        // The prefix made of a lone backslash, which appears when the path starts with one, is
        // skipped, so no item is offered for the root.
        if (directory != @"\")
        {
          result.Add(new ExcludeFolderMenuItem(directory));
        }
      }
      return result;
    }

    private static void OnSelectedUnusedFilesChanged(DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      var control = d as ExcludeFolderMenu;
      // A null value does nothing here, so ItemsSource keeps whatever it held before.
      if (control?.SelectedUnusedFiles != null)
      {
        // The subscription refreshes on later content changes, and the direct Refresh covers the
        // contents present right now.
        control.SelectedUnusedFiles.Changed.Subscribe((sender, args) => { control.Refresh(); });
        control.Refresh();
      }
    }

    private void Refresh()
    {
      ItemsSource = GetMenuItems(SelectedUnusedFiles);
    }
  }

  public class ExcludeFolderMenuItem : CommandMenuBarItem
  {
    /// <summary>
    /// The path is both the item's text and, through CommandParameter, the folder handed to
    /// ExcludeFolder.
    /// </summary>
    public ExcludeFolderMenuItem(string path) : base(RepositorySettingsViewModel.Current.ExcludeFolder, path)
    {
      CommandParameter = path;
    }
  }
}
