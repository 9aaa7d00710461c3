/*
 * A menu item that runs the set-starting-step command for one package step. Its caption is the
 * step's sequence display, cut to 80 characters with "...". The command parameter carries the
 * package id, the step id and the chain of nested parent steps that led here. The header wraps the
 * caption in an upgrade-for-feature element that shows a lock while the element is disabled.
 */
#region Using Directives

using System.Collections.Generic;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.Controls;
using QuabeNix.License;
using Resources = QuabeNix.ZALVOTODeploy.DeployAppStrings;
using QuabeNix.DevEx;
using QuabeNix.ZALVOTODeploy.Packages;

#endregion

namespace QuabeNix.ZALVOTODeploy.Targets
{
    public sealed class StepSelectionMenuItem : CommandMenuBarItem
    {
        #region Constructors

        public StepSelectionMenuItem(PackageStepViewModel item, List<KeyValuePair<PackageId, PackageStepId>> parents) : base(TargetComputerItem.SetStartingStep, item.GetSequenceDisplay(true).Truncate(80, "..."))
        {
            // If the step has no package, the package id passed on is null.
            base.CommandParameter = new TargetPackageComputerViewModel.StepSelectionMenuItemArgs(item.Package?.Id, item.Id, parents);
            var upgrade = new UpgradeForFeature
            {
                LicenseText = DeployAppStrings._0_is_required_to_start_from_a_step,
                IconAlignment = System.Windows.Controls.Dock.Right,
                Content = base.Caption
            };
            // Binds the upgrade element's own IsEnabled through an inverting converter, so the
            // lock shows exactly when the element is disabled.
            var binding = new Binding(System.Windows.UIElement.IsEnabledProperty.Name)
            {
                RelativeSource = System.Windows.Data.RelativeSource.Self,
                Converter = Converters.StandardConverters.InvertBoolConverter
            };
            System.Windows.Data.BindingOperations.SetBinding(upgrade, UpgradeForFeature.CustomShowLockProperty, binding);
            base.Header = upgrade;
        }

        #endregion
    }
}
