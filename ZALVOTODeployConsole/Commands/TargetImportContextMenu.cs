/*
 * Context menu that fills itself with the target import items built by
 * TargetsImportMenu.CreateNewItems and points each of their command items at a TargetsEditor. When
 * AllowLinks changes, the items are rebuilt and the command target is applied again. When
 * CommandTarget changes, only the target is reapplied. Both property callbacks go through
 * RefreshItems or SetCommandTarget.
 */
using System.Collections.Generic;
using System.Windows;
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.ZALVOTODeploy.Targets;

namespace QuabeNix.ZALVOTODeploy.Commands;

/// <summary>
/// Context menu for importing targets.
/// </summary>
internal sealed class TargetImportContextMenu : AAContextMenu
{
    /// <summary>
    /// Defaults to true, so the constructor's first RefreshItems builds the variant with the target
    /// list link submenu before any binding can set the value.
    /// </summary>
    [NotNull]
    public static readonly DependencyProperty AllowLinksProperty =
        DependencyProperty.Register(
            nameof( AllowLinks ),
            typeof( bool ),
            typeof( TargetImportContextMenu ),
            new FrameworkPropertyMetadata( true, OnAllowLinksChanged ) );
    public bool AllowLinks
    {
        get => ( bool )GetValue( AllowLinksProperty );
        set => SetValue( AllowLinksProperty, value );
    }
    private static void OnAllowLinksChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        ( d as TargetImportContextMenu )?.RefreshItems();
    }

    [NotNull]
    public static readonly DependencyProperty CommandTargetProperty =
        DependencyProperty.Register(
            nameof( CommandTarget ),
            typeof( TargetsEditor ),
            typeof( TargetImportContextMenu ),
            new FrameworkPropertyMetadata( null, OnCommandTargetChanged ) );
    public TargetsEditor? CommandTarget
    {
        get => ( TargetsEditor? )GetValue( CommandTargetProperty );
        set => SetValue( CommandTargetProperty, value );
    }
    private static void OnCommandTargetChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
        ( d as TargetImportContextMenu )?.SetCommandTarget();
    }

    private void RefreshItems()
    {
        ItemsSource = TargetsImportMenu.CreateNewItems( AllowLinks );
        // A rebuild creates new item instances that have no command target yet, so the current
        // CommandTarget must be set on them again here.
        SetCommandTarget();
    }

    private void SetCommandTarget()
    {
#pragma warning disable CAC001 // ConfigureAwaitChecker
        // If ItemsSource holds anything other than a List of object, the cast gives null and
        // SetCommandTarget leaves every item untouched.
        TargetsImportMenu.SetCommandTarget( ItemsSource as List<object?>, CommandTarget );
#pragma warning restore CAC001 // ConfigureAwaitChecker
    }

    public TargetImportContextMenu()
    {
        RefreshItems();
    }
}
