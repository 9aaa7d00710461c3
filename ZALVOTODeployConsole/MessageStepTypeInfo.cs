/*
 * Describes the message step kind, giving its caption, editor type, messaging group, icon key,
 * sort order and view model type.
 */
using System;
using QuabeNix.ZALVOTODeploy.Packages;

namespace QuabeNix.ZALVOTODeploy
{
    /// <exclude />
    [StepTypeInfo]
    internal sealed class MessageStepTypeInfo : StepTypeInfo
    {
        public override String Caption => DeployAppStrings.Package_Step_Title_Message;

        public override Type EditorType => typeof(MessageStepEditor);

        public override PackageStepGroup Group => PackageStepGroup.Messaging;

        public override String IconKey => "Icon-MessageStep";

        public override Int32 SortOrder => 1;

        public override Type ViewModelType => typeof(MessageStepViewModel);

        public override PackageStepViewModel CreateViewModel(PackageDefinitionViewModel definition)
        {
            // Each call builds a new, empty MessageStep for the given definition, so no two view
            // models created here share a step.
            return new MessageStepViewModel(definition, new MessageStep());
        }
    }
}
