namespace QuabeNix.ZALVOTODeploy.Packages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Containers;
    using QuabeNix.Data;
    using QuabeNix.Runner;
    using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

    /// <summary>
    /// A package's definition as the windows that deploy it read it: each option as the package sets it, or else as
    /// the preferences do (its Actual value).
    /// </summary>
    public sealed class PackageDefinitionViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty ActualRunAsProperty = new NotifyProperty(nameof(ActualRunAs));

        [NotNull]
        public static readonly NotifyProperty ActualCopyModeProperty = new NotifyProperty(nameof(ActualCopyMode));

        [NotNull]
        public static readonly NotifyProperty ActualScanAfterDeploymentProperty = new NotifyProperty(nameof(ActualScanAfterDeployment));

        [NotNull]
        public static readonly NotifyProperty ActualInventoryScanProfileProperty = new NotifyProperty(nameof(ActualInventoryScanProfile));

        [NotNull]
        private readonly PackageDefinition _model;

        private int? _timeout;
        private AppliedCopyMode _copyMode;
        private RunAsUser? _runAs;

        public PackageDefinitionViewModel([NotNull] PackageDefinition model)
        {
            _model = model;
            _timeout = model.Timeout;
            _copyMode = model.CopyMode == null ? AppliedCopyMode.UseField : model.CopyMode == Packages.CopyMode.Pull ? AppliedCopyMode.LocalCopy : AppliedCopyMode.RemoteExe;
            var runAsLocalSystem = PackageDefinition.GetRunAsLocalSystem(model.PackageDefinitionId);
            _runAs = runAsLocalSystem == null ? (RunAsUser?)null : runAsLocalSystem.Value ? RunAsUser.LocalSystem : RunAsUser.DeployUser;
            OfflineStatus = new OfflineStatusViewModel(model.OfflineStatus ?? new OfflineStatus());
            OfflineStatus.PropertyChanged.Subscribe((sender, e) => IsOptionsChanged = true);
        }

        /// <summary>
        /// Whether the options or offline settings differ from those saved (PackageOptionsControl, PackageOfflineSettingsControl).
        /// </summary>
        public bool IsOptionsChanged { get; private set; }

        /// <summary>
        /// Minutes a step may run; empty takes the deployment settings' default.
        /// </summary>
        public int? Timeout
        {
            get => _timeout;
            set => IsOptionsChanged |= SetField(ref _timeout, value);
        }

        /// <summary>
        /// The package's copy mode; UseField takes the deployment settings' default.
        /// </summary>
        public AppliedCopyMode CopyMode
        {
            get => _copyMode;
            set => IsOptionsChanged |= SetField(ref _copyMode, value);
        }

        /// <summary>
        /// The account the steps run as; empty takes the deployment settings' default.
        /// </summary>
        public RunAsUser? RunAs
        {
            get => _runAs;
            set => IsOptionsChanged |= SetField(ref _runAs, value);
        }

        /// <summary>
        /// The package whose definition this is.
        /// </summary>
        [CanBeNull]
        public PackageViewModel Package { get; internal set; }

        public CopyMode ActualCopyMode => _model.EffectiveCopyMode;

        public RunAsUser? ActualRunAs => PackageDefinition.GetRunAsLocalSystem(_model.PackageDefinitionId) == true ? RunAsUser.LocalSystem : RunAsUser.DeployUser;

        /// <summary>
        /// Whether ZALVOTO Inventory scans the computers after the deployment; the packages hold no scan.
        /// </summary>
        public bool? ActualScanAfterDeployment => false;

        [CanBeNull]
        public InventoryScanProfileViewModel ActualInventoryScanProfile => null;

        /// <summary>
        /// The package's offline settings, which it inherits from the preferences.
        /// </summary>
        [NotNull]
        public OfflineStatusViewModel OfflineStatus { get; }

        [NotNull]
        public OfflineStatus ActualOfflineStatus => DeploymentSettings.Current.OfflineStatus;

        /// <summary>
        /// The package's retry queue settings, which it inherits from the preferences.
        /// </summary>
        [NotNull]
        public RetryQueueSettingsViewModel RetryQueueSettings { get; } = new RetryQueueSettingsViewModel(new RetryQueueSettings());

        [NotNull]
        public RetryQueueSettings ActualRetryQueueSettings => new RetryQueueSettings
            {
                IsRetryEnabled = OfflineSettings.Current.IsRetryEnabled.Value,
                RetryMaxTries = OfflineSettings.Current.RetryMaxTries.Value,
            };

        [CanBeNull]
        private NotifyList<PackageStepViewModel> _steps;

        /// <summary>
        /// The definition's steps, in their order, as the package editor edits them.
        /// </summary>
        [NotNull]
        public NotifyList<PackageStepViewModel> Steps
        {
            get
            {
                if (_steps == null)
                {
                    _steps = new NotifyList<PackageStepViewModel>();
                    _steps.AddItems(_model.Steps.Select(step => PackageStepViewModel.Create(this, step)));
                    _steps.Changed.Subscribe((sender, e) => NotifyPropertyChanged(FirstInstallProperty.Name));
                }

                return _steps;
            }
        }

        /// <summary>
        /// Writes the steps as they are now, where the service reads them; a step that lacks a required field is refused.
        /// </summary>
        public void Save()
        {
            var error = Steps.Select(step => step.Error).FirstOrDefault(item => item != null);
            if (error != null)
            {
                throw new InvalidOperationException(error);
            }

            _model.Save(Steps.Select(step => step.Model));
            if (IsOptionsChanged)
            {
                _model.SaveOptions(Timeout, CopyMode == AppliedCopyMode.UseField ? (Packages.CopyMode?)null : CopyMode == AppliedCopyMode.LocalCopy ? Packages.CopyMode.Pull : Packages.CopyMode.Push,
                    RunAs == null ? (bool?)null : RunAs == RunAsUser.LocalSystem, OfflineStatus.IsInherited ? null : new OfflineStatus { IsInherited = false, UsePing = OfflineStatus.UsePing, TryWol = OfflineStatus.TryWol });
                IsOptionsChanged = false;
            }
        }

        [NotNull]
        public PackageDefinitionCommands Commands { get; } = new PackageDefinitionCommands();

        /// <summary>
        /// Adds a new step of the type after the step (at the end without one), once initialize has set it up.
        /// </summary>
        [NotNull]
        public PackageStepViewModel NewStep([NotNull] StepTypeInfo typeInfo, [CanBeNull] PackageStepViewModel after, [CanBeNull] Action<PackageStepViewModel> initialize)
        {
            var step = typeInfo.CreateViewModel(this);
            if (step.Title.IsEmpty())
            {
                step.Title = typeInfo.Caption;
            }

            initialize?.Invoke(step);
            var index = after == null ? -1 : Steps.IndexOf(after);
            Steps.Insert(index < 0 ? Steps.Count : index + 1, step);
            return step;
        }

        /// <summary>
        /// Inserts the copied steps (each a step's JSON transfer, as the package editor copies them) after the step at
        /// the index, in the section, as the editor's Paste does.
        /// </summary>
        [NotNull]
        public List<PackageStepViewModel> PasteSteps([NotNull] IEnumerable<string> copiedSteps, PackageStepSectionType sectionType, int stepIndex)
        {
            var newSteps = copiedSteps
                .Select(xfer => PackageStep.Import(TransferFormat.Json.ParseOrDefault(xfer)))
                .Select(step =>
                {
                    step.IsPreStep = sectionType == PackageStepSectionType.Pre;
                    step.IsPostStep = sectionType == PackageStepSectionType.Post;
                    return PackageStepViewModel.Create(this, step);
                })
                .ToList();

            newSteps.ForEach(step => Steps.Insert(++stepIndex, step));
            return newSteps;
        }

        /// <summary>
        /// Whether the steps may be removed (the package window's Delete and Cut): an auto-download package keeps its
        /// library steps, and only its pre- and post-steps go.
        /// </summary>
        public bool CanRemoveSteps([NotNull] ICollection<PackageStepViewModel> steps) => steps.Any() && (Package?.IsAutoDownload != true || steps.All(step => step.StepSectionType != PackageStepSectionType.Main));

        [NotNull]
        public static readonly NotifyProperty FirstInstallProperty = new NotifyProperty(nameof(FirstInstall));

        /// <summary>
        /// The definition's first Install step, the one step that free mode runs; null when it has none.
        /// </summary>
        [CanBeNull]
        public PackageStepViewModel FirstInstall => Steps.FirstOrDefault(step => step.Model is InstallStep);

        public static class CommandHandlers
        {
            /// <summary>
            /// Resets an auto-download package's customized steps to those of its library version (ResetPackageMenuItem).
            /// </summary>
            [NotNull]
            public static QuabeNix.Controls.RelayCommand<PackageViewModel> RemoveCustomization { get; } = new QuabeNix.Controls.RelayCommand<PackageViewModel>(
                package => Library.PackageLibraryViewModel.Current.RemoveCustomization(package),
                package => package.IsAutoDownload && QuabeNix.RBAC.RBACManager.Current.HasPermissionToModify);

            /// <summary>
            /// Makes an auto-download package a standard one, once PromptPackageConversion (StandardPackageConvertWindow) is answered OK.
            /// </summary>
            [NotNull]
            public static QuabeNix.Controls.RelayCommand<PackageViewModel> ConvertToStandard { get; } = new QuabeNix.Controls.RelayCommand<PackageViewModel>(
                package =>
                {
                    var args = new PromptPackageConversionArgs(package);
                    PromptPackageConversion.Publish(null, args);
                    if (args.Result == true)
                    {
                        Library.PackageLibraryViewModel.Current.ConvertToStandard(package);
                    }
                },
                package => package.IsAutoDownload && QuabeNix.RBAC.RBACManager.Current.HasPermissionToModify);

            [NotNull]
            public static NotifyPublisher<object, PromptPackageConversionArgs> PromptPackageConversion { get; } = new NotifyPublisher<object, PromptPackageConversionArgs>();

            public sealed class PromptPackageConversionArgs
            {
                public PromptPackageConversionArgs([NotNull] PackageViewModel package)
                {
                    Package = package;
                }

                [NotNull]
                public PackageViewModel Package { get; }

                public bool? Result { get; set; }
            }
        }
    }

    /// <summary>
    /// What a package definition asks of the windows that show it.
    /// </summary>
    public sealed class PackageDefinitionCommands
    {
        /// <summary>
        /// Asks the package editor to select the step.
        /// </summary>
        [NotNull]
        public NotifyPublisher<PackageStepViewModel> SelectItemEvent { get; } = new NotifyPublisher<PackageStepViewModel>();
    }
}
