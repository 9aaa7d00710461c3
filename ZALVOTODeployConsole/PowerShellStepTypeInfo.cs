/*
 * Describes the PowerShell step kind, giving its caption, editor and view model types, OS settings
 * group, icon key and sort order.
 */
using System;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy
{
    /// <exclude />
    [StepTypeInfo]
    internal sealed class PowerShellStepTypeInfo : StepTypeInfo
    {
        public override String Caption => DeployAppStrings.Package_Step_Title_Powershell;

        public override Type EditorType => typeof(PowerShellStepEditor);

        public override PackageStepGroup Group => PackageStepGroup.OSSettings;

        public override String IconKey => "Icon-PowerShell";

        public override Int32 SortOrder => 3;

        public override Type ViewModelType => typeof(PowerShellStepViewModel);

        public override PackageStepViewModel CreateViewModel(PackageDefinitionViewModel definition)
        {
            // Each call builds a new, empty PowerShellStep for the given definition, so view
            // models made by separate calls never share a step.
            return new PowerShellStepViewModel(definition, new PowerShellStep());
        }
    }
}
