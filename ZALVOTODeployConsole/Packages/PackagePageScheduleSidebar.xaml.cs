/*
 * Exposes a bindable package view model on a WPF sidebar control and relays each change of it
 * through PackageChanged, with the control as sender and the old and new values in the event
 * arguments.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Packages
{

   /// <summary>
   /// Interaction logic for PackagePageScheduleSidebar.xaml
   /// </summary>
   public partial class PackagePageScheduleSidebar : AAUserControl
   {
      [NotNull]
      public static readonly DependencyProperty PackageProperty = DependencyProperty.Register(nameof(Package), typeof(PackageViewModel), typeof(PackagePageScheduleSidebar), new FrameworkPropertyMetadata(null, OnPackageChanged));

      public PackagePageScheduleSidebar( )
      {
         InitializeComponent( );
      }

      public PackageViewModel Package
      {
         get => (PackageViewModel)GetValue( PackageProperty );
         set => SetValue( PackageProperty, value );
      }

      /// <summary>
      /// The cast holds because only this type's metadata uses this callback; with no subscribers
      /// the call does nothing.
      /// </summary>
      private static void OnPackageChanged ( DependencyObject d, DependencyPropertyChangedEventArgs e ) => ( (PackagePageScheduleSidebar)d ).PackageChanged?.Invoke( d, e );

      public event DependencyPropertyChangedEventHandler PackageChanged;
   }

}
