/*
 * Describes the file copy step kind for the console, giving its caption, editor and view model
 * types, group, icon key and sort order.
 */
using System;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy
{
    /// <exclude />
    [StepTypeInfo]
    internal sealed class FileCopyStepTypeInfo : StepTypeInfo
    {
        public override String Caption => DeployAppStrings.Package_Step_Title_File_Copy;

        public override Type EditorType => typeof(FileCopyStepEditor);

        public override PackageStepGroup Group => PackageStepGroup.OSSettings;

        public override String IconKey => "Icon-FileCopyStep";

        public override Int32 SortOrder => 5;

        public override Type ViewModelType => typeof(FileCopyStepViewModel);

        public override PackageStepViewModel CreateViewModel(PackageDefinitionViewModel definition)
        {
            // Each call wraps a new, empty FileCopyStep, so view models made by separate calls
            // never share a step instance.
            return new FileCopyStepViewModel(definition, new FileCopyStep());
        }
    }
}
