using System;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// The nested package step, which deploys another package's steps in its place (NestedPackageRunnerStep).
    /// </summary>
    [StepTypeInfo]
    internal sealed class NestedPackageStepTypeInfo : StepTypeInfo
    {
        public override String Caption => DeployAppStrings.Package_Step_Title_Nested_Package;

        public override Type EditorType => typeof(NestedPackageStepEditor);

        public override PackageStepGroup Group => PackageStepGroup.Installation;

        public override String IconKey => "Icon-NestedPackage";

        public override Int32 SortOrder => 1;

        public override Type ViewModelType => typeof(NestedPackageStepViewModel);

        public override PackageStepViewModel CreateViewModel(PackageDefinitionViewModel definition)
        {
            return new NestedPackageStepViewModel(definition, new NestedPackageStep(), null);
        }
    }
}
