/*
 * Gives the single-selection sidebar the same bindable package pattern: setting or binding Package
 * stores the view model in the WPF property system, and the registered callback raises
 * PackageChanged so subscribers can react when the package is swapped.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Packages
{
   /// <summary>
   /// Interaction logic for PackagePageScheduleSidebarSingleSelection.xaml
   /// </summary>
   public partial class PackagePageScheduleSidebarSingleSelection : AAUserControl
   {
      /// <summary>
      /// With a null default, PackageChanged is not raised until a non-null package first arrives.
      /// </summary>
      [NotNull]
      public static readonly DependencyProperty PackageProperty = DependencyProperty.Register(nameof(Package), typeof(PackageViewModel), typeof(PackagePageScheduleSidebarSingleSelection), new FrameworkPropertyMetadata(null, OnPackageChanged));

      public PackagePageScheduleSidebarSingleSelection( )
      {
         InitializeComponent( );
      }

      public PackageViewModel Package
      {
         get => (PackageViewModel)GetValue( PackageProperty );
         set => SetValue( PackageProperty, value );
      }

      private static void OnPackageChanged ( DependencyObject d, DependencyPropertyChangedEventArgs e ) => ( (PackagePageScheduleSidebarSingleSelection)d ).PackageChanged?.Invoke( d, e );

      public event DependencyPropertyChangedEventHandler PackageChanged;
   }

}
