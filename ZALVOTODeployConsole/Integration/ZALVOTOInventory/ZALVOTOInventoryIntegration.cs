namespace QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

using QuabeNix;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.Integration;
using QuabeNix.Net;
using QuabeNix.Performance;
using QuabeNix.Protocol;
using QuabeNix.Runner;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;

/// <summary>
/// Provides methods for integration with ZALVOTOInventory.
/// </summary>
internal static class ZALVOTOInventoryIntegration
{
    #region Constructors and Destructors

    /// <summary>
    /// Initializes static members of the <see cref="ZALVOTOInventoryIntegration"/> class.
    /// </summary>
    static ZALVOTOInventoryIntegration()
    {
        InitializeIcons();
    }

    #endregion Constructors and Destructors

    #region Public Methods and Operators

    /// <summary>
    /// Browses the ZALVOTO Inventory collection.
    /// </summary>
    /// <returns>
    /// A <see cref="ZALVOTOInventoryCollection"/> or <see langword="null"/>.
    /// </returns>
    /// <exception cref="XamlParseException">
    /// An error occurs while parsing the XAML code;
    /// this exception often masks the real exception, which is available using the
    /// <see cref="Exception.InnerException"/> property.
    /// </exception>
    public static ZALVOTOInventoryCollection BrowseCollection()
    {
        Prompt.ShowWaitPointer();

        var current = ZALVOTOInventoryInstallation.Current;

        // ZALVOTO Inventory must be installed in a compatible mode.
        if (!current.IsInstalled || !ZALVOTOInventoryInstallationViewModel.Current.IsCompatibleMode)
        {
            _ = new InventoryNotInstalledWindow().ShowDialog(ProductApplication.ActiveWindow);
            return null;
        }

        if (current.IsLegacyInventoryInstalledOnClient &&
            !current.IsLegacyInventoryInstalledOnServer)
        {
            _ = new InventoryNotInstalledWindow().ShowDialog(ProductApplication.ActiveWindow);
            return null;
        }

        try
        {
            return SelectCollectionWindow.SelectCollection(ZALVOTOInventoryNodeViewModelNode.OpenAll())?.Model;
        }
        catch (XamlParseException ex)
        {
            throw ex.InnerException ?? ex;
        }
    }

    /// <summary>
    /// Browses the ZALVOTO Inventory collection.
    /// </summary>
    /// <returns>
    /// A <see cref="ZALVOTOInventoryCollectionViewModel"/> or <see langword="null"/>.
    /// </returns>
    /// <exception cref="XamlParseException">
    /// An error occurs while parsing the XAML code;
    /// this exception often masks the real exception, which is available using the
    /// <see cref="Exception.InnerException"/> property.
    /// </exception>
    public static ZALVOTOInventoryCollectionViewModel BrowseCollectionViewModel()
    {
        Prompt.ShowWaitPointer();

        var current = ZALVOTOInventoryInstallation.Current;

        // ZALVOTO Inventory must be installed in a compatible mode.
        if (!current.IsInstalled || !ZALVOTOInventoryInstallationViewModel.Current.IsCompatibleMode)
        {
            _ = new InventoryNotInstalledWindow().ShowDialog(ProductApplication.ActiveWindow);
            return null;
        }

        if (current.IsLegacyInventoryInstalledOnClient &&
            !current.IsLegacyInventoryInstalledOnServer)
        {
            _ = new InventoryNotInstalledWindow().ShowDialog(ProductApplication.ActiveWindow);
            return null;
        }

        try
        {
            return SelectCollectionWindow.SelectCollection(ZALVOTOInventoryNodeViewModelNode.OpenAll());
        }
        catch (XamlParseException ex)
        {
            throw ex.InnerException ?? ex;
        }
    }

    /// <summary>
    /// Browses ZALVOTO Inventory computers.
    /// </summary>
    /// <returns>
    /// A sequence of <see cref="ZALVOTOInventoryComputer"/> objects, or <see langword="null"/>.
    /// </returns>
    /// <exception cref="XamlParseException">
    /// An error occurs while parsing the XAML code;
    /// this exception often masks the real exception, which is available using the
    /// <see cref="Exception.InnerException"/> property.
    /// </exception>
    public static IEnumerable<ZALVOTOInventoryComputer> BrowseComputers()
    {
        Prompt.ShowWaitPointer();

        var current = ZALVOTOInventoryInstallation.Current;

        // ZALVOTO Inventory must be installed in a compatible mode.
        if (!current.IsInstalled || !ZALVOTOInventoryInstallationViewModel.Current.IsCompatibleMode)
        {
            _ = new InventoryNotInstalledWindow().ShowDialog(ProductApplication.ActiveWindow);
            return null;
        }

        try
        {
            return BrowseComputersWindow.BrowseComputers(ZALVOTOInventoryNodeViewModelNode.OpenAll())
                ?.Select(item => Assertion.NotNull(item).Model)
                .ToList();
        }
        catch (XamlParseException ex)
        {
            throw ex.InnerException ?? ex;
        }
    }

    /// <summary>
    /// Initializes the integration with ZALVOTOInventory.
    /// </summary>
    public static void Initialize()
    {
    }

    /// <summary>
    /// Opens the computers in the ZALVOTOInventory console.
    /// </summary>
    /// <param name="computers">
    /// The <see cref="IEnumerable{T}"/> of logical computers.
    /// </param>
    public static void OpenComputerInInventory(IEnumerable<string> computers)
    {
        if (TestInstalled()) {
            StartingZALVOTOSiblingWindow.Show(() => ZALVOTOInventoryIntegration.OpenComputers(computers));
        }
    }

    /// <summary>
    /// Determines whether the computer can be opened in the ZALVOTO Inventory console.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if the computer can be opened in the ZALVOTO Inventory console; otherwise <see langword="false"/>.
    /// </returns>
    /// <param name="computers">
    /// The <see cref="IEnumerable{T}"/> of logical computers.
    /// </param>
    public static bool OpenComputerInInventoryCanExecute(IEnumerable<string> computers)
    {
        return computers.Where(item => item.IsNotEmpty()).IsNotEmpty()
        && Integration.ZALVOTOInventoryInstallation.Current.Version >= ZALVOTOInventoryInstallation.OpenComputerMinInventoryVersion
        && Integration.ZALVOTOInventoryInstallation.Current.ConsoleExecutable != null;
    }

    /// <summary>
    /// Opens the ZALVOTOInventory preferences window.
    /// </summary>
    /// <param name="pane">
    /// The name of the pane to open on.
    /// </param>
    public static void OpenPreferences(string pane)
    {
        StartInConsole(" OpenPreferences -Pane " + pane);
    }

    /// <summary>
    /// Opens the ZALVOTOInventory console to the specified performance location.
    /// </summary>
    /// <param name="location">
    /// The page on which to go.
    /// </param>
    public static void GoToPerformanceLocation(PerformancePreferenceLocation location)
    {
        StartInConsole(string.Format(" GoToPerformanceLocation -Location {0}", location));
    }

    #endregion Public Methods and Operators

    #region Methods

    private static void AddIcon(string file)
    {
        try {
            AddIcon(Path.GetFileNameWithoutExtension(file), new BitmapImage(new(file, UriKind.Absolute)));
        }
        catch (NotSupportedException ex) {
            Log.Current.Warning(ex); // Ignore files that cannot be decoded.
        }
    }

    private static void AddIcon(string name, [NotNull] Freezable icon)
    {
        if (name.StartsWithIgnoreCase("Icon-")) {
            name = name.Substring(5);
        }

        name = "ZALVOTOInventory-Icon-" + name;

        if (icon.CanFreeze) {
            icon.Freeze();
        }

        App.Current.Resources[name] = icon;
    }

    private static void InitializeIcons()
    {
        try {
            var product = ZALVOTOInventoryInstallationViewModel.Current;

            if (product.IsInstalled) {
                var installFolder = product.IconFolder;

                if (installFolder.IsNotEmpty() && Directory.Exists(installFolder)) {
                    Directory.GetFiles(installFolder, "Icon-Stock*.ico").ForEach(AddIcon);
                    Directory.GetFiles(installFolder, "*.png").ForEach(AddIcon);
                }
            }
        }
        catch (Exception ex) {
            Log.Current.Error(ex);
        }
    }

    /// <summary>
    /// Checks if ZALVOTOInventory is installed.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if installed; otherwise <see langword="false"/>.
    /// </returns>
    private static bool TestInstalled()
    {
        if (!Integration.ZALVOTOInventoryInstallation.Current.IsInstalled) {
            _ = new NotInstalledWindow(ProductProtocolSetupViewModel.Current.IsClientMode).ShowDialog(ProductApplication.ActiveWindow);
            return false;
        }

        return true;
    }

    private static void StartInConsole(string arguments)
    {
        if (TestInstalled()) {
            StartingZALVOTOSiblingWindow.Show(() =>
            {
                var exe = Integration.ZALVOTOInventoryInstallation.Current.ConsoleExecutable;
                if (exe != null)
                    Process.Start(exe.FullName, arguments);
            });
        }
    }

    private static string QuoteArgument(string value)
    {
        return "\"" + (value ?? string.Empty).Replace("\"", string.Empty).TrimEnd('\\') + "\"";
    }

    internal static void OpenComputers(IEnumerable<string> computers)
    {
        // Determine the console executable.
        var exe = Integration.ZALVOTOInventoryInstallation.Current.ConsoleExecutable;

        // Translate the computer names into recognizable ZALVOTOInventory computers.
        var computersByHostName = new ConcurrentBag<string>();
#pragma warning disable CA1849
        _ = Parallel.ForEach(computers.ToList(), computer =>
        {
            if (!Network.IsValidHostName(computer)) {
                computersByHostName.Add(TargetNames.Lookup(computer).HostName);
            }
            else {
                computersByHostName.Add(Network.TryLookupHostEntry(computer, out var hostEntry) &&
                    hostEntry.HostName.IsNotEmpty() ?
                    hostEntry.HostName :
                    computer);
            }
        });
#pragma warning restore CA1849
        if (exe != null && computersByHostName.IsNotEmpty()) {
            _ = Process.Start(exe.FullName,
                        " OpenComputer -computername " + QuoteArgument(string.Join(",", computersByHostName)));
        }
    }

    #endregion Methods
}
