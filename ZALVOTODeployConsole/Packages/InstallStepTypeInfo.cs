namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System;
    using QuabeNix.Remote.Agent;

    /// <summary>
    /// The install step, the step that the service's runner runs on the target (InstallRunnerStep).
    /// </summary>
    [StepTypeInfo]
    internal sealed class InstallStepTypeInfo : StepTypeInfo
    {
        public override string Caption => DeployAppStrings.Package_Step_Title_Install;

        public override Type EditorType => typeof(InstallStepEditor);

        public override PackageStepGroup Group => PackageStepGroup.Installation;

        public override string IconKey => "Icon-InstallStep";

        public override int SortOrder => 0;

        public override Type ViewModelType => typeof(InstallStepViewModel);

        public override PackageStepViewModel CreateViewModel(PackageDefinitionViewModel definition)
        {
            return new InstallStepViewModel(definition, PackageStep.NewInstallStep(Caption, true, StepErrorMode.StopProcess, string.Empty, string.Empty, "0"));
        }
    }
}
