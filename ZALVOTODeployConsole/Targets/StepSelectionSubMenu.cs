/*
 * A submenu for the start-from-step menus. The parameterless form is a top-level menu with the
 * "Start Deployment From" text. The other form stands for a nested package step. Its caption is
 * the step's truncated sequence display, and its enabled state follows that step. Its items are
 * the target package's steps, built by StepSelectionPopupMenu.RefreshItemsSource with this
 * submenu's parent chain. Setting PackageId triggers the rebuild.
 */
#region Using Directives

using QuabeNix.Bars;
using System.Windows.Data;
using QuabeNix.ZALVOTODeploy.Packages;
using System.Windows;
using System.Collections.Generic;
using Resources = QuabeNix.ZALVOTODeploy.DeployAppStrings;

#endregion

namespace QuabeNix.ZALVOTODeploy.Targets
{
    public sealed class StepSelectionSubMenu : MenuBarMenu
    {
        /// <summary>
        /// Defaults to null; each change rebuilds the items with the current Parents.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty PackageIdProperty = DependencyProperty.Register(nameof(PackageId), typeof(PackageId), typeof(StepSelectionSubMenu), new FrameworkPropertyMetadata(null, OnPackageIdChanged));

        #region Constructors

        public StepSelectionSubMenu()
        {
            // Here Parents stays null, so items are built with no chain once PackageId is set.
            Text = DeployAppStrings.Start_Deployment_From;
        }

        public StepSelectionSubMenu(NestedPackageStepViewModel nested, List<KeyValuePair<PackageId, PackageStepId>> parents)
        {
            NestedPackage = nested;
            Text = nested.GetSequenceDisplay(true).Truncate(80, "...");
            // Parents must be set before PackageId below, because the change callback reads it. In
            // the other order, the items would be built without the chain and cycles would not be
            // caught.
            Parents = parents;
            // The binding path is the step view model's own IsEnabled property, with the nested
            // step as the source.
            var binding = new Binding(PackageStepViewModel.IsEnabledProperty.Name)
            {
                Source = NestedPackage,
            };
            SetBinding(UIElement.IsEnabledProperty, binding);
            // Create only builds this submenu when TargetPackage is non-null.
            PackageId = nested.TargetPackage.Id;
        }

        #endregion

        #region Properties

        public PackageId PackageId
        {
            get => (PackageId) GetValue(PackageIdProperty);
            set => SetValue(PackageIdProperty, value);
        }

        [CanBeNull]
        private List<KeyValuePair<PackageId, PackageStepId>> Parents { get; }

        public NestedPackageStepViewModel NestedPackage { get; }

        #endregion

        private static void OnPackageIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StepSelectionSubMenu menu)
            {
                menu.ItemsSource = StepSelectionPopupMenu.RefreshItemsSource(menu.PackageId, menu.Parents);
            }
        }
    }
}
