/*
 * Describes the scan step kind, giving its caption, editor type, discovery group, inventory icon
 * key, sort order and view model type.
 */
using System;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy
{
    /// <exclude />
    [StepTypeInfo]
    internal sealed class ScanStepTypeInfo : StepTypeInfo
    {
        public override String Caption => DeployAppStrings.Package_Step_Title_Scan;

        public override Type EditorType => typeof(Packages.Steps.ScanStepEditor);

        public override PackageStepGroup Group => PackageStepGroup.Discovery;

        public override String IconKey => "Icon-ZALVOTOInventory";

        public override Int32 SortOrder => 0;

        public override Type ViewModelType => typeof(ScanStepViewModel);

        public override PackageStepViewModel CreateViewModel(PackageDefinitionViewModel definition)
        {
            // Each call builds a new, empty ScanStep for the given definition, so no two view
            // models created here share a step.
            return new ScanStepViewModel(definition, new ScanStep());
        }
    }
}
