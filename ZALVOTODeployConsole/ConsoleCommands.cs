/*
 * Declares the routed UI commands used by the console, each held once in a static field. Every
 * field except NewSchedule is created through GeneralCommands.NewCommand with an owner type, a
 * name, an optional default key gesture and supportsAutomationEventRaisedObserver set to true.
 * Because the fields are shared static instances, every control that uses a command refers to the
 * same object. WPF routing finds the handlers from the command target, not from this class.
 */
#nullable enable

using System.Windows.Input;
using static QuabeNix.GeneralCommands;
using static System.Windows.Input.Key;

namespace QuabeNix.ZALVOTODeploy;

/// <summary>
/// Commands relating to the ZALVOTO Deploy UI application.
/// </summary>
internal sealed class ConsoleCommands
{
    /// <summary>
    /// A null third argument means the command gets no default key gesture. Only seven of the
    /// NewCommand calls below pass one.
    /// </summary>
    [NotNull]
    public static readonly RoutedUICommand PrioritizeDeployment =
        NewCommand( typeof( ConsoleCommands ), nameof( PrioritizeDeployment ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand ResumeFailedStep =
        NewCommand( typeof( ConsoleCommands ), nameof( ResumeFailedStep ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand OpenInInventory =
        NewCommand( typeof( ConsoleCommands ), nameof( OpenInInventory ), null, supportsAutomationEventRaisedObserver: true );

    /// <summary>
    /// Its owner type is GeneralCommands rather than ConsoleCommands, while the name still comes
    /// from this field.
    /// </summary>
    [NotNull]
    public static readonly RoutedUICommand OpenNotifications =
        NewCommand( typeof( GeneralCommands ), nameof( OpenNotifications ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand Abort =
        NewCommand( typeof( ConsoleCommands ), nameof( Abort ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand AddItem =
        NewCommand( typeof( ConsoleCommands ), nameof( AddItem ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand AddDeploymentNotification =
        NewCommand( typeof( ConsoleCommands ), nameof( AddDeploymentNotification ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand AddLinkActiveDirectory =
        NewCommand( typeof( ConsoleCommands ), nameof( AddLinkActiveDirectory ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand AddLinkZALVOTOInventory =
        NewCommand( typeof( ConsoleCommands ), nameof( AddLinkZALVOTOInventory ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand AddLinkSpiceworksGroup =
        NewCommand( typeof( ConsoleCommands ), nameof( AddLinkSpiceworksGroup ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand AddLinkTargetList =
        NewCommand( typeof( ConsoleCommands ), nameof( AddLinkTargetList ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand AddScheduleNotification =
        NewCommand( typeof( ConsoleCommands ), nameof( AddScheduleNotification ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand DeleteAll =
        NewCommand( typeof( ConsoleCommands ), nameof( DeleteAll ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand DownloadInstall =
        NewCommand( typeof( ConsoleCommands ), nameof( DownloadInstall ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand ImportActiveDirectory =
        NewCommand( typeof( ConsoleCommands ), nameof( ImportActiveDirectory ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand ImportFile = NewCommand( typeof( ConsoleCommands ), nameof( ImportFile ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand ImportZALVOTOInventory =
        NewCommand( typeof( ConsoleCommands ), nameof( ImportZALVOTOInventory ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand ImportSpiceworks =
        NewCommand( typeof( ConsoleCommands ), nameof( ImportSpiceworks ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand ImportTargetList =
        NewCommand( typeof( ConsoleCommands ), nameof( ImportTargetList ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand NewFolder =
        NewCommand(
            typeof( ConsoleCommands ),
            nameof( NewFolder ),
            new KeyGesture( F, ModifierKeys.Control | ModifierKeys.Shift ),
            supportsAutomationEventRaisedObserver: true );

    /// <summary>
    /// Ctrl+N is one of three plain Ctrl gestures, with Redeploy's Ctrl+R and StartDeployment's
    /// Ctrl+D. The other gestures here all add Shift.
    /// </summary>
    [NotNull]
    public static readonly RoutedUICommand NewPackage = NewCommand(
        typeof( ConsoleCommands ),
        nameof( NewPackage ),
        new KeyGesture( N, ModifierKeys.Control ),
        supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand NewNestedPackage =
        NewCommand( typeof( ConsoleCommands ), nameof( NewNestedPackage ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand NewPackageStep =
        NewCommand( typeof( ConsoleCommands ), nameof( NewPackageStep ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand NewTargetList =
        NewCommand(
            typeof( ConsoleCommands ),
            nameof( NewTargetList ),
            new KeyGesture( T, ModifierKeys.Control | ModifierKeys.Shift ),
            supportsAutomationEventRaisedObserver: true );

    /// <summary>
    /// Ctrl+Shift+D, while StartDeployment takes Ctrl+D, so the two differ only by Shift.
    /// </summary>
    [NotNull]
    public static readonly RoutedUICommand OpenDeploymentStatus =
        NewCommand(
            typeof( ConsoleCommands ),
            nameof( OpenDeploymentStatus ),
            new KeyGesture( D, ModifierKeys.Control | ModifierKeys.Shift ),
            supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand OpenOutput =
        NewCommand( typeof( ConsoleCommands ), nameof( OpenOutput ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand OpenPackage =
        NewCommand( typeof( ConsoleCommands ), nameof( OpenPackage ), null, supportsAutomationEventRaisedObserver: true );

    /// <summary>
    /// Ctrl+R, while RedeployToFailed takes Ctrl+Shift+R. A KeyGesture matches only when the
    /// pressed modifiers equal its own, so Ctrl+Shift+R does not also fire Redeploy.
    /// </summary>
    [NotNull]
    public static readonly RoutedUICommand Redeploy = NewCommand(
        typeof( ConsoleCommands ),
        nameof( Redeploy ),
        new KeyGesture( R, ModifierKeys.Control ),
        supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand RedeployToFailed =
        NewCommand(
            typeof( ConsoleCommands ),
            nameof( RedeployToFailed ),
            new KeyGesture( R, ModifierKeys.Control | ModifierKeys.Shift ),
            supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand SetDeploymentUser =
        NewCommand( typeof( ConsoleCommands ), nameof( SetDeploymentUser ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand ShowRBAC = NewCommand( typeof( ConsoleCommands ), nameof( ShowRBAC ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand StartDeployment =
        NewCommand(
            typeof( ConsoleCommands ),
            nameof( StartDeployment ),
            new KeyGesture( D, ModifierKeys.Control ),
            supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand Redownload =
        NewCommand( typeof( ConsoleCommands ), nameof( Redownload ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand MigratePackagesToConnect =
        NewCommand( typeof( ConsoleCommands ), nameof( MigratePackagesToConnect ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand DownloadLibraryPackage =
        NewCommand( typeof( ConsoleCommands ), nameof( DownloadLibraryPackage ), null, supportsAutomationEventRaisedObserver: true );

    /// <summary>
    /// This is not a new command. The field holds the same instance as
    /// Schedules.ScheduleCommands.NewSchedule, so it carries whatever name, gesture and options
    /// that class gave it, and a binding made for either field handles both.
    /// </summary>
    [NotNull]
    public static readonly RoutedUICommand NewSchedule = Schedules.ScheduleCommands.NewSchedule;

    [NotNull]
    public static readonly RoutedUICommand EnableItem =
        NewCommand( typeof( ConsoleCommands ), nameof( EnableItem ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand WizardNext =
        NewCommand( typeof( ConsoleCommands ), nameof( WizardNext ), null, supportsAutomationEventRaisedObserver: true );

    [NotNull]
    public static readonly RoutedUICommand WizardBack =
        NewCommand( typeof( ConsoleCommands ), nameof( WizardBack ), null, supportsAutomationEventRaisedObserver: true );
}
