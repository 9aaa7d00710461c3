/*
 * Code-behind for a WPF user control whose only state is the bindable Definition property, which
 * the markup loaded by InitializeComponent can read.
 */
using System.Windows;
using System.Windows.Controls;

using QuabeNix;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    public partial class PackageOfflineSettingsControl : UserControl
    {
        /// <summary>
        /// Registered with a null default, so Definition stays null until something assigns or
        /// binds it.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty DefinitionProperty =
                      DependencyProperty.Register("Definition", typeof(PackageDefinitionViewModel), typeof(PackageOfflineSettingsControl),
                                                  new FrameworkPropertyMetadata(null));
        public PackageDefinitionViewModel Definition
        {
            get { return (PackageDefinitionViewModel)GetValue(DefinitionProperty); }
            set { SetValue(DefinitionProperty, value); }
        }

        public PackageOfflineSettingsControl()
        {
            InitializeComponent();
        }
    }
}
