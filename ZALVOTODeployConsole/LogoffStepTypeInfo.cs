/*
 * Describes the logoff step kind, giving its caption, editor type, messaging group, icon key, sort
 * order and view model type.
 */
using System;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy
{
    /// <exclude />
    [StepTypeInfo]
    internal sealed class LogoffStepTypeInfo : StepTypeInfo
    {
        public override String Caption => DeployAppStrings.Package_Step_Title_Logoff;

        public override Type EditorType => typeof(Packages.Steps.LogoffStepEditor);

        public override PackageStepGroup Group => PackageStepGroup.Messaging;

        public override String IconKey => "Icon-LogoffStep";

        public override Int32 SortOrder => 2;

        public override Type ViewModelType => typeof(LogoffStepViewModel);

        public override PackageStepViewModel CreateViewModel(PackageDefinitionViewModel definition)
        {
            // Each call builds a new, empty LogoffStep for the given definition, so no two view
            // models created here share a step.
            return new LogoffStepViewModel(definition, new LogoffStep());
        }
    }
}
