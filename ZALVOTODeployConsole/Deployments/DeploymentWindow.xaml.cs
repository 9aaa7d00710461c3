/*
 * Code-behind for a WPF window that creates or edits one or more deployments and saves them.
 * Options the user sets on the window, such as credentials, run-as, copy mode, scan-after, notify
 * report, offline status and retry queue, are dependency properties whose change callbacks copy
 * the value into every DeploymentViewModel in Deployments. In the other direction, handlers on
 * each package definition recompute the "inherited" defaults shown next to those options: the
 * shared value when all packages agree, otherwise null with the "varies" text. The static Open
 * methods build the window, seed it from saved UI settings and show it. SaveCommand_Executed
 * writes those settings back, closes the window, then saves each deployment and redirects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuabeNix;
using QuabeNix.Analytics;
using QuabeNix.Authentication;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.Converters;
using QuabeNix.DevEx;
using QuabeNix.General;
using QuabeNix.Integration;
using QuabeNix.Issues;
using QuabeNix.License;
using QuabeNix.Net;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
using QuabeNix.ZALVOTODeploy.Packages;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.ZALVOTODeploy.RBAC;
using QuabeNix.ZALVOTODeploy.Reports;
using QuabeNix.ZALVOTODeploy.Targets;
using QuabeNix.Preferences;
using QuabeNix.Reports;
using QuabeNix.Runner;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Utils;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
	internal sealed partial class DeploymentWindow : AAWindow, IScanProfileSelector, ITargetEditorWindow,
		ICopyModeSelectable
	{
		/// <summary>
		/// Hooks two published view-model events to static handlers, so each handler must find or
		/// create a window itself rather than rely on an instance.
		/// </summary>
		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			ScheduleViewModel.CommandHandlers.OnCreateScheduleFinished.Published += OnCreateSchedule_Finished;
			DeploymentViewModel.CommandHandlers.OnPromptToStart.Published += OnPromptToStartOnPublished;
		}

		/// <summary>
		/// Shows the wait pointer and closes the first open DeploymentWindow once a schedule has
		/// been created from it; with no such window open, nothing happens.
		/// </summary>
		private static void OnCreateSchedule_Finished(ScheduleViewModel schedule)
		{
			var window = App.Current.Windows.OfType<DeploymentWindow>().FirstOrDefault();
			if (window == null) return;

			Prompt.ShowWaitPointer();
			window.Close();
		}

		/// <summary>
		/// Opens a window for the single published deployment as a new deployment, so Open resets
		/// its run-as and loads the last saved credentials.
		/// </summary>
		private static void OnPromptToStartOnPublished(DeploymentViewModel deployment)
		{
			Open(deployment, isRedeploy: false);
		}

		[NotNull]
		public static readonly DependencyProperty IsPrioritizedProperty =
			DependencyProperty.Register("IsPrioritized", typeof(bool), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Its callback copies the value to every deployment's CredentialsId, including null.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty CredentialsIdProperty =
			DependencyProperty.Register("CredentialsId", typeof(CredentialsId), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null, OnCredentialsIdChanged));

		/// <summary>
		/// Its callback pushes the getter's value to each deployment, and the getter reports false
		/// outside compatible mode whatever is stored.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty UseZALVOTOInventoryUserProperty =
			DependencyProperty.Register("UseZALVOTOInventoryUser", typeof(bool), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(false, OnUseZALVOTOInventoryUserChanged));

		[NotNull]
		public static readonly DependencyProperty RunAsDefaultTextProperty =
			DependencyProperty.Register("RunAsDefaultText", typeof(string), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Its callback re-raises the change as the TargetsChanged event.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty TargetsProperty =
			DependencyProperty.Register("Targets", typeof(TargetsViewModel), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null, OnTargetsChanged));

		[NotNull]
		public static readonly DependencyProperty RetryQueueSettingsProperty =
			DependencyProperty.Register("RetryQueueSettings", typeof(RetryQueueSettingsViewModel),
				typeof(DeploymentWindow), new FrameworkPropertyMetadata(null, OnRetryQueueSettingsChanged));

		[NotNull]
		public static readonly DependencyProperty OfflineStatusProperty =
			DependencyProperty.Register("OfflineStatus", typeof(OfflineStatusViewModel), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null, OnOfflineStatusChanged));

		/// <summary>
		/// Package-derived offline status shown as the inherited choice; SetOfflineStatus sets it
		/// to null when packages disagree.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty InheritedOfflineStatusProperty = DependencyProperty.Register(
			"InheritedOfflineStatus", typeof(OfflineStatusViewModel), typeof(DeploymentWindow),
			new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Package-derived retry settings; the callback re-raises changes as
		/// InheritedRetryQueueSettingsChanged.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty InheritedRetryQueueSettingsProperty = DependencyProperty.Register(
			"InheritedRetryQueueSettings", typeof(RetryQueueSettingsViewModel), typeof(DeploymentWindow),
			new FrameworkPropertyMetadata(null, OnInheritedRetryQueueSettingsChanged));

		[NotNull]
		public static readonly DependencyProperty DefaultScanProfilePickerTextProperty =
			DependencyProperty.Register("DefaultScanProfilePickerText", typeof(string), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Package-derived run-as shown beside RunAsValue; null when packages differ.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty RunAsUserDefaultProperty =
			DependencyProperty.Register("RunAsUserDefault", typeof(RunAsUser?), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null));

		[NotNull]
		public static readonly DependencyProperty SendNotifyProperty =
			DependencyProperty.Register("SendNotify", typeof(DetailReportDefinitionId), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null, OnSendNotifyChanged));

		[NotNull]
		public static readonly DependencyProperty RunAsValueProperty =
			DependencyProperty.Register("RunAsValue", typeof(RunAsUser?), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null, OnRunAsValueChanged));

		private static readonly IconKeyToImageSourceConverter _iconKeyToImageSourceConverter =
			new IconKeyToImageSourceConverter();

		/// <summary>
		/// Read-only: only this class can set it, through the key, while bindings read it via
		/// APackageHasWarningProperty.
		/// </summary>
		[NotNull]
		private static readonly DependencyPropertyKey _aPackageHasWarningProperty =
			DependencyProperty.RegisterReadOnly("APackageHasWarning", typeof(bool), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(false));

		[NotNull]
		public static readonly DependencyProperty ScanAfterDeploymentProperty =
			DependencyProperty.Register("ScanAfterDeployment", typeof(bool?), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null, OnScanAfterDeploymentChanged));

		[NotNull]
		public static readonly DependencyProperty InventoryScanProfileProperty =
			DependencyProperty.Register("InventoryScanProfile", typeof(InventoryScanProfileViewModel),
				typeof(DeploymentWindow), new FrameworkPropertyMetadata(null, OnInventoryScanProfileChanged));

		[NotNull]
		private static readonly DependencyPropertyKey _scanProfileSelectorDefaultTextProperty =
			DependencyProperty.RegisterReadOnly("ScanProfileSelectorDefaultText", typeof(string),
				typeof(DeploymentWindow), new FrameworkPropertyMetadata(null));

		[NotNull]
		public static readonly DependencyProperty DefaultScanProfileProperty =
			DependencyProperty.Register("DefaultScanProfile", typeof(InventoryScanProfileViewModel),
				typeof(DeploymentWindow), new FrameworkPropertyMetadata(null));

		[NotNull]
		public static readonly DependencyProperty ScanAfterDefaultProperty =
			DependencyProperty.Register("ScanAfterDefault", typeof(bool?), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null));

		[NotNull]
		public static readonly DependencyProperty CopyModeDefaultTextProperty =
			DependencyProperty.Register("CopyModeDefaultText", typeof(string), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null));

		/// <summary>
		/// The registered default of Never is replaced in Open, which uses the first deployment's
		/// copy mode or Always when the list is empty.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty CopyModeProperty =
			DependencyProperty.Register("CopyMode", typeof(AppliedCopyMode), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(AppliedCopyMode.Never, OnCopyModeChanged));

		/// <summary>
		/// Toggled rather than set to a meaningful value, so that each start-step change produces a
		/// new property change that bindings can react to.
		/// </summary>
		[NotNull]
		private static readonly DependencyPropertyKey _targetStepChangedFlagProperty =
			DependencyProperty.RegisterReadOnly("TargetStepChangedFlag", typeof(bool), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(false));

		[NotNull]
		public static readonly DependencyProperty CopyModeDefaultProperty =
			DependencyProperty.Register("CopyModeDefault", typeof(CopyMode?), typeof(DeploymentWindow),
				new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Shared driver for the Set* methods. Off the view-model thread it re-queues itself and
		/// returns at once, so the defaults may be updated after the caller has returned. The first
		/// deployment's package definition is passed to one callback for exactly one deployment and
		/// to the other for two or more. The multiple callbacks call Assertion.NotNull on every
		/// deployment's ActualPackage, so they expect each deployment to have a package.
		/// </summary>
		private void InternalSetOptions([NotNull] Action<PackageDefinitionViewModel> singleDeployment,
			[NotNull] Action<PackageDefinitionViewModel> multipleDeployments)
		{
			if (!ViewModelThreads.CanInvokeDirectly)
			{
				ViewModelThreads.InvokeOrBegin(() => InternalSetOptions(singleDeployment, multipleDeployments));
				return;
			}

			// Get the first package's definition.
			var firstDeployment = Deployments.FirstOrDefault()?.ActualPackage?.Definition;
			// An empty list, or a first deployment without a package, leaves the previously
			// computed defaults in place.
			if (firstDeployment == null) return;

			if (Deployments.Count == 1) { singleDeployment(firstDeployment); }
			else if (Deployments.Count > 1) { multipleDeployments(firstDeployment); }
		}

		/// <summary>
		/// Computes the copy-mode default. For example, three packages with copy modes A, A and B
		/// fail the All check, so the text becomes "varies" and CopyModeDefault becomes null. With
		/// A, A and A it stays A.
		/// </summary>
		private void SetCopyMode()
		{
			InternalSetOptions(firstDeployment =>
			{
				CopyModeDefaultText = DeployAppStrings.Use_Package_Setting;
				CopyModeDefault = firstDeployment.ActualCopyMode;
			}, (firstDeployment) =>
			{
				// Get the first package's copy mode.
				var firstCopyMode = firstDeployment.ActualCopyMode;

				// If all packages use the same copy mode, save that. Otherwise, set to null.
				if (Deployments.All(item => Assertion.NotNull(item.ActualPackage).Definition.ActualCopyMode == firstCopyMode))
				{
					CopyModeDefaultText = DeployAppStrings.Use_Package_Setting;
					CopyModeDefault = firstCopyMode;
				}
				else
				{
					CopyModeDefaultText = DeployAppStrings.Use_Package_Setting_Varies;
					CopyModeDefault = null;
				}
			});
		}

		/// <summary>
		/// The offline comparison runs on each definition's own OfflineStatus, while the value
		/// shown is built from the first definition's ActualOfflineStatus. If the first package
		/// inherits, the others only need to inherit too; their ping and wake flags are ignored. If
		/// it does not, all three fields must match. A new view model is created on each recompute.
		/// </summary>
		private void SetOfflineStatus()
		{
			InternalSetOptions(firstDeployment =>
			{
				InheritedOfflineStatus = new OfflineStatusViewModel(firstDeployment.ActualOfflineStatus);
			}, firstDeployment =>
			{
				var firstOffline = firstDeployment.OfflineStatus;
				if (Deployments.Select(item => Assertion.NotNull(item.ActualPackage).Definition.OfflineStatus)
					.All(item => firstOffline.IsInherited
						? item.IsInherited == firstOffline.IsInherited
						: item.UsePing == firstOffline.UsePing && item.TryWol == firstOffline.TryWol &&
								item.IsInherited == firstOffline.IsInherited))
				{
					InheritedOfflineStatus = new OfflineStatusViewModel(firstDeployment.ActualOfflineStatus);
				}
				else
				{
					InheritedOfflineStatus = null;
				}
			});
		}

		/// <summary>
		/// The five recomputations are independent of one another. Callers use this after the set
		/// of deployments or their packages changes.
		/// </summary>
		private void SetOptionSettings()
		{
			SetRunAs();
			SetCopyMode();
			SetScanAfter();
			SetOfflineStatus();
			SetRetryQueueSettings();
		}

		/// <summary>
		/// Uses the same rule as SetOfflineStatus. For example, if the first package inherits, a
		/// second inheriting package with a different RetryMaxTries still counts as equal. If the
		/// first package does not inherit, RetryMaxTries, IsRetryEnabled and IsInherited must all
		/// match.
		/// </summary>
		private void SetRetryQueueSettings()
		{
			InternalSetOptions(firstDeployment =>
			{
				InheritedRetryQueueSettings = new RetryQueueSettingsViewModel(firstDeployment.ActualRetryQueueSettings);
			}, (firstDeployment) =>
			{
				var first = firstDeployment.RetryQueueSettings;
				if (Deployments.Select(item => Assertion.NotNull(item.ActualPackage).Definition.RetryQueueSettings).All(item => first.IsInherited
					? item.IsInherited == first.IsInherited
					: item.RetryMaxTries == first.RetryMaxTries && item.IsRetryEnabled == first.IsRetryEnabled &&
							item.IsInherited == first.IsInherited))
				{
					InheritedRetryQueueSettings = new RetryQueueSettingsViewModel(firstDeployment.ActualRetryQueueSettings);
				}
				else
				{
					InheritedRetryQueueSettings = null;
				}
			});
		}

		/// <summary>
		/// Compares nullable run-as values by equality, so two packages that both have no run-as
		/// count as agreeing and give a null default with the non-varies text.
		/// </summary>
		private void SetRunAs()
		{
			InternalSetOptions(firstDeployment =>
			{
				RunAsDefaultText = DeployAppStrings.Use_Package_Setting;
				RunAsUserDefault = firstDeployment.ActualRunAs;
			}, firstDeployment =>
			{
				var firstRunAs = firstDeployment.ActualRunAs;
				if (Deployments.All(item => Assertion.NotNull(item.ActualPackage).Definition.ActualRunAs == firstRunAs))
				{
					RunAsDefaultText = DeployAppStrings.Use_Package_Setting;
					RunAsUserDefault = firstRunAs;
				}
				else
				{
					RunAsDefaultText = DeployAppStrings.Use_Package_Setting_Varies;
					RunAsUserDefault = null;
				}
			});
		}

		/// <summary>
		/// The scan-after flag and the scan profile are checked separately, so one can show
		/// "varies" while the other shows a shared value. The profile check uses ReferenceEquals:
		/// two distinct profile objects count as different even if their content is the same.
		/// </summary>
		private void SetScanAfter()
		{
			InternalSetOptions(firstDeployment =>
			{
				ScanProfileSelectorDefaultText = DeployAppStrings.Use_Package_Setting;
				ScanAfterDefault = firstDeployment.ActualScanAfterDeployment;
				DefaultScanProfile = firstDeployment.ActualInventoryScanProfile;
				DefaultScanProfilePickerText = DeployAppStrings.Use_Package_Setting;
			}, (firstDeployment) =>
			{
				var firstScanAfter = firstDeployment.ActualScanAfterDeployment;
				if (Deployments.All(item => Assertion.NotNull(item.ActualPackage).Definition.ActualScanAfterDeployment == firstScanAfter))
				{
					ScanProfileSelectorDefaultText = DeployAppStrings.Use_Package_Setting;
					ScanAfterDefault = firstScanAfter;
				}
				else
				{
					ScanProfileSelectorDefaultText = DeployAppStrings.Use_Package_Setting_Varies;
					ScanAfterDefault = null;
				}

				var firstScanProfile = firstDeployment.ActualInventoryScanProfile;
				if (Deployments.All(item =>
					ReferenceEquals(Assertion.NotNull(item.ActualPackage).Definition.ActualInventoryScanProfile, firstScanProfile)))
				{
					DefaultScanProfilePickerText = DeployAppStrings.Use_Package_Setting;
					DefaultScanProfile = firstScanProfile;
				}
				else
				{
					DefaultScanProfilePickerText = DeployAppStrings.Use_Package_Setting_Varies;
					DefaultScanProfile = null;
				}
			});
		}

		/// <summary>
		/// The order of steps matters. Deployments is filled before its Changed event is
		/// subscribed, so the constructor subscribes the initial packages itself. The option view
		/// models are assigned before their PropertyChanged subscriptions. The target list is
		/// subscribed before it is filled, so each initial target passes through
		/// TargetsAddedRemoved.
		/// </summary>
		private DeploymentWindow(List<DeploymentViewModel> deployments, bool isRedeploy, bool isTargetListProvided)
		{
			// Must run first, because the next line uses named elements created by the XAML.
			InitializeComponent();
			_notificationBand.Notifications = TargetsEditor.Retrievals.Notifications;

			using (var settings = this.Settings())
			{
				settings.ReadWindowSize(this);
			}

			DummyTarget.PropertyChanged.Subscribe((s, e) => { }); // don't care about property changed but give it a dummy method so subscriber isn't released

			// Filled before the subscription below, so DeploymentsChanged does not run for the
			// initial items.
			Deployments.ResetWith(deployments);
			Deployments.Changed.Subscribe(DeploymentsChanged);

			RefreshTargetListPackageIds();

			Deployments.ForEach(item =>
			{
				item.ActualPackage?.PropertyChanged.Subscribe(Package_OnPropertyChanged);
				// Clears any schedule link on every deployment passed in.
				item.ScheduleId = null;
			});
			RefreshPackageWarning();

			// New deployments start from default retry and offline settings. Only a redeploy
			// copies the first deployment's values into them.
			var retrySetting = new RetryQueueSettingsViewModel(new RetryQueueSettings());
			var offlineSetting = new OfflineStatusViewModel(new OfflineStatus());

			if (isRedeploy)
			{
				var retryQueueSetting = Deployments.FirstOrDefault()?.RetryQueueSettings;
				if (retryQueueSetting != null)
				{
					retrySetting.IsInherited = retryQueueSetting.IsInherited;
					retrySetting.IsRetryEnabled = retryQueueSetting.IsRetryEnabled;
					retrySetting.RetryMaxTries = retryQueueSetting.RetryMaxTries;
				}

				var offlineStatus = Deployments.FirstOrDefault()?.OfflineStatus;
				if (offlineStatus != null)
				{
					offlineSetting.IsInherited = offlineStatus.IsInherited;
					offlineSetting.UsePing = offlineStatus.UsePing;
					offlineSetting.TryWol = offlineStatus.TryWol;
				}

				var deployment = Deployments.FirstOrDefault();
				if (deployment != null)
				{
					ScanAfterDeployment = deployment.ScanAfterDeployment;
					// The profile is looked up again from the stored id rather than taken from the
					// deployment's view model.
					InventoryScanProfile = InventoryScanProfileViewModel.Get(deployment.Model.InventoryScanProfileId);
					CopyMode = deployment.CopyMode;
				}
			}

			// Assigning these fires their callbacks, which copy the window's values into every
			// deployment. For a new deployment this overwrites its settings with the defaults
			// above.
			RetryQueueSettings = retrySetting;
			OfflineStatus = offlineSetting;
			RetryQueueSettings.PropertyChanged.Subscribe(OnRetryQueueSettingsPropertyChanged);
			OfflineStatus.PropertyChanged.Subscribe(OnOfflineStatusPropertyChanged);

			Targets = new TargetsViewModel();
			Targets.Changed.Subscribe(TargetsAddedRemoved);
			_isTargetListProvided = isTargetListProvided;

			// Builds the window's target list as the union of all deployments' targets, keeping
			// one entry per equal Model. For example, two deployments that both target model X
			// give one X.
			Deployments.ForEach(item =>
			{
				item.Targets.ForEach(target =>
				{
					if (Targets.FirstOrDefault(t => t.Model.Equals(target.Model)) == null)
					{
						Targets.Add(target);
					}
				});
			});

			// The window gets a credential only when every deployment shares the same one.
			// Otherwise it stays null, though Open may still set it for non-redeploys.
			var distinctCredIds = Deployments.Select(item => item.CredentialsId).Distinct().ToList();
			if (distinctCredIds.Count == 1)
			{
				CredentialsId = distinctCredIds.First();
			}

			// Edits to a package's own retry or offline settings re-run the matching inherited
			// comparison.
			Deployments.Select(item => item.ActualPackage?.Definition.RetryQueueSettings).Where(item => item != null)
				.ForEach(item =>
				{
					item.PropertyChanged.Subscribe(InheritedRetryQueueSettingChanged);
				});
			Deployments.Select(item => item.ActualPackage?.Definition.OfflineStatus).Where(item => item != null)
				.ForEach(item => { item.PropertyChanged.Subscribe(InheritedOfflineStatusChanged); });

			// Runs after the definition subscriptions are in place, so the first defaults shown
			// match the packages' current state.
			SetOptionSettings();

			Deployments.Select(item => item.ActualPackage?.Definition).Where(item => item != null).ForEach(item =>
			{
				item.PropertyChanged.Subscribe(PackageDefinitionChanged);
			});
			// Watches the global package list so the window can close when one of its packages is
			// deleted.
			PackageViewModel.AllPackages.Changed.Subscribe(PackagesChanged);

			RefreshTitle();
		}

		public bool APackageHasWarning
		{
			get { return this.GetValue<bool>(APackageHasWarningProperty); }
			private set { base.SetValue(_aPackageHasWarningProperty, value); }
		}

		public static DependencyProperty APackageHasWarningProperty
		{
			get { return _aPackageHasWarningProperty.DependencyProperty; }
		}

		public AppliedCopyMode CopyMode
		{
			get { return (AppliedCopyMode)GetValue(CopyModeProperty); }
			set { SetValue(CopyModeProperty, value); }
		}

		public CopyMode? CopyModeDefault
		{
			get { return (CopyMode?)GetValue(CopyModeDefaultProperty); }
			set { SetValue(CopyModeDefaultProperty, value); }
		}

		public string CopyModeDefaultText
		{
			get { return (string)GetValue(CopyModeDefaultTextProperty); }
			set { SetValue(CopyModeDefaultTextProperty, value); }
		}

		public CredentialsId CredentialsId
		{
			get { return (CredentialsId)GetValue(CredentialsIdProperty); }
			set { SetValue(CredentialsIdProperty, value); }
		}

		/// <summary>
		/// Looks up the window on the view-model thread. Returns the first open DeploymentWindow,
		/// or null.
		/// </summary>
		public static DeploymentWindow Current
		{
			get
			{
				return ViewModelThreads.Invoke(() => App.Current.Windows.OfType<DeploymentWindow>().FirstOrDefault());
			}
		}

		public InventoryScanProfileViewModel DefaultScanProfile
		{
			get { return (InventoryScanProfileViewModel)GetValue(DefaultScanProfileProperty); }
			private set { SetValue(DefaultScanProfileProperty, value); }
		}

		public string DefaultScanProfilePickerText
		{
			get { return (string)GetValue(DefaultScanProfilePickerTextProperty); }
			set { SetValue(DefaultScanProfilePickerTextProperty, value); }
		}

		public Action GotoDeploymentPreferences
		{
			// Each get returns a new delegate that opens the deployment preferences page.
			get { return () => PreferencesWindow.Open<DeploymentSettingsViewModel>(); }
		}

		public OfflineStatusViewModel InheritedOfflineStatus
		{
			get { return (OfflineStatusViewModel)GetValue(InheritedOfflineStatusProperty); }
			set { SetValue(InheritedOfflineStatusProperty, value); }
		}

		public RetryQueueSettingsViewModel InheritedRetryQueueSettings
		{
			get { return (RetryQueueSettingsViewModel)GetValue(InheritedRetryQueueSettingsProperty); }
			set { SetValue(InheritedRetryQueueSettingsProperty, value); }
		}

		public InventoryScanProfileViewModel InventoryScanProfile
		{
			get { return (InventoryScanProfileViewModel)GetValue(InventoryScanProfileProperty); }
			set { SetValue(InventoryScanProfileProperty, value); }
		}

		public bool IsPrioritized
		{
			get { return (bool)GetValue(IsPrioritizedProperty); }
			set { SetValue(IsPrioritizedProperty, value); }
		}

		public OfflineStatusViewModel OfflineStatus
		{
			get { return (OfflineStatusViewModel)GetValue(OfflineStatusProperty); }
			set { SetValue(OfflineStatusProperty, value); }
		}

		public RetryQueueSettingsViewModel RetryQueueSettings
		{
			get { return (RetryQueueSettingsViewModel)GetValue(RetryQueueSettingsProperty); }
			set { SetValue(RetryQueueSettingsProperty, value); }
		}

		public string RunAsDefaultText
		{
			get { return (string)GetValue(RunAsDefaultTextProperty); }
			set { SetValue(RunAsDefaultTextProperty, value); }
		}

		public RunAsUser? RunAsUserDefault
		{
			get { return (RunAsUser?)GetValue(RunAsUserDefaultProperty); }
			set { SetValue(RunAsUserDefaultProperty, value); }
		}

		public RunAsUser? RunAsValue
		{
			get { return (RunAsUser?)GetValue(RunAsValueProperty); }
			set { SetValue(RunAsValueProperty, value); }
		}

		public bool? ScanAfterDefault
		{
			get { return (bool?)GetValue(ScanAfterDefaultProperty); }
			set { SetValue(ScanAfterDefaultProperty, value); }
		}

		public bool? ScanAfterDeployment
		{
			get { return (bool?)GetValue(ScanAfterDeploymentProperty); }
			set { SetValue(ScanAfterDeploymentProperty, value); }
		}

		public string ScanProfileSelectorDefaultText
		{
			get { return (string)GetValue(ScanProfileSelectorDefaultTextProperty); }
			private set { SetValue(_scanProfileSelectorDefaultTextProperty, value); }
		}

		public static DependencyProperty ScanProfileSelectorDefaultTextProperty
		{
			get { return _scanProfileSelectorDefaultTextProperty.DependencyProperty; }
		}

		public DetailReportDefinitionId SendNotify
		{
			get { return (DetailReportDefinitionId)GetValue(SendNotifyProperty); }
			set { SetValue(SendNotifyProperty, value); }
		}

		public TargetsViewModel Targets
		{
			get { return (TargetsViewModel)GetValue(TargetsProperty); }
			set { SetValue(TargetsProperty, value); }
		}

		public bool TargetStepChangedFlag
		{
			get { return (bool)GetValue(TargetStepChangedFlagProperty); }
			private set { SetValue(_targetStepChangedFlagProperty, value); }
		}

		public static DependencyProperty TargetStepChangedFlagProperty
		{
			get { return _targetStepChangedFlagProperty.DependencyProperty; }
		}

		/// <summary>
		/// Outside compatible mode the getter returns false whatever value is stored.
		/// OnUseZALVOTOInventoryUserChanged reads through this getter, so deployments receive false
		/// in that case.
		/// </summary>
		public bool UseZALVOTOInventoryUser
		{
			get
			{
				if (!ZALVOTOSiblingInstallationViewModel.BaseCurrent.IsCompatibleMode)
				{
					return false;
				}

				return this.GetValue<bool>(UseZALVOTOInventoryUserProperty);
			}
			set { SetValue(UseZALVOTOInventoryUserProperty, value); }
		}

		public bool HasPullCopyConflict { get; }

		/// <summary>
		/// Explicit interface members forward to the public dependency properties, so their change
		/// callbacks still run.
		/// </summary>
		InventoryScanProfileViewModel IScanProfileSelector.InventoryScanProfile
		{
			get { return InventoryScanProfile; }
			set { InventoryScanProfile = value; }
		}

		bool? IScanProfileSelector.ScanAfterDeployment
		{
			get { return ScanAfterDeployment; }
			set { ScanAfterDeployment = value; }
		}

		public event DependencyPropertyChangedEventHandler TargetsChanged;
		public event DependencyPropertyChangedEventHandler InheritedRetryQueueSettingsChanged;

		/// <summary>
		/// Settings key for the remembered inventory-user choice, read in Open and written on save.
		/// </summary>
		private const string UseZALVOTOInventoryScanUserRegKey = "UseZALVOTOInventoryScanUser";
		/// <summary>
		/// Set when Open is given a TargetsArgs. It stops Window_Loaded from restoring the last
		/// remembered targets.
		/// </summary>
		bool _isTargetListProvided;
		bool _redirectToPackagePage = true;

		public INotifyList<DeploymentViewModel> Deployments { get; } = new NotifyList<DeploymentViewModel>();

		/// <summary>
		/// A target that is never added to Targets. It holds the current package and starting step
		/// chosen in the target editor.
		/// </summary>
		public TargetPackageComputerViewModel DummyTarget { get; } =
			new TargetPackageComputerViewModel(new TargetPackageComputer("dummy"));

		public DeploymentPermissionTracker PermissionTracker { get; } = new DeploymentPermissionTracker();

		public bool IsNotReadOnly { get; } = true;

		/// <summary>
		/// Invoked after saving with the ids of the saved deployments.
		/// </summary>
		public System.Action<IEnumerable<DeploymentId>> _selectAfterSave;

		/// <summary>
		/// Shows the package picker with the current packages preselected. Only packages not
		/// already selected become new deployments. Each new one gets the window's credentials,
		/// every current target (a non-package-computer target throws NotSupportedException) and
		/// the window's current option values. Packages the picker reports as detached are then
		/// removed, and the list is reordered to match the selection.
		/// </summary>
		private void AddPackages_OnClick(object sender, RoutedEventArgs e)
		{
			var args = new PromptForPackageDetailsEventArgs(Help.HelpTopics.Deploy_Once_SelectPackageWindow);
			args.InitialSelectionLocal.ResetWith(Deployments.Select(item => item.PackageId));
			if (PackageDetailsViewModel.CommandHandlers.PromptForPackages(args))
			{
				if (args.Selection.Any() || args.DetachedLocal.Any())
				{
					var newDeployments = args.Selection.Select(item =>
					{
						if (item is PackageDetailsPackageViewModel package &&
							!args.InitialSelectionLocal.Contains(package.Package.Id))
						{
							return new DeploymentViewModel(package.Package, null, CredentialsId);
						}

						return null;
					}).Where(item => item != null).AsList();
					newDeployments.ForEach(item =>
					{
						Targets.ForEach(target =>
						{
							if (target is TargetPackageComputerViewModel targetModel)
							{
								item.Model.Targets.Add(targetModel.Model);
							}
							else throw new NotSupportedException();
						});

						item.UseZALVOTOInventoryUser = UseZALVOTOInventoryUser;
						item.ScanAfterDeployment = ScanAfterDeployment;
						item.InventoryScanProfile = InventoryScanProfile;
						item.CopyMode = CopyMode;
						item.RunAs = RunAsValue;
						item.SendNotify = SendNotify;
					});
					ResetOfflineStatus(newDeployments);
					ResetRetryQueueSettings(newDeployments);
					// Runs against the list before the new deployments are added below.
					SetOptionSettings();

					Deployments.AddItems(newDeployments);
					newDeployments = Deployments
						.Where(item => args.DetachedLocal.Contains(item.PackageId)).AsList();
					Deployments.RemoveItems(newDeployments);

					var selectedIds = args.Selection.OfType<PackageDetailsPackageViewModel>().Select(item => item.Package.Id)
						.ToList();
					// OrderBy is stable. A deployment whose package is not in the selection gets
					// index -1 and sorts first. For example, with selection [B, A] and existing C
					// not selected, the order becomes C, B, A.
					var orderedDeployments = Deployments.OrderBy(d => selectedIds.IndexOf(d.PackageId));
					Deployments.ResetWith(orderedDeployments); // sort by selection order

					// force visual update of package name headers
					var deploymentWindowHeight = this.ActualHeight;
					Height = deploymentWindowHeight + 1;
					Height = deploymentWindowHeight;
				}
			}
		}

		private void CloseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Close();
		}

		private void ConfigureMailLink_Click(object sender, RoutedEventArgs e)
		{
			PreferencesWindow.Open<MailServerSettingsViewModel>();
		}

		private void DeploymentPreferencesLink_Click(object sender, RoutedEventArgs e)
		{
			GotoDeploymentPreferences();
		}

		private void DeleteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Deployments.Remove(e.Parameter as DeploymentViewModel);
		}

		/// <summary>
		/// Keeps the per-package subscriptions in step with the list. The old-item branch runs only
		/// when the event carries no new items. After either branch, the warning flag, option
		/// defaults, title and target-editor package id are recomputed.
		/// </summary>
		private void DeploymentsChanged(object sender, NotifyListChangedEventArgs<DeploymentViewModel> e)
		{
			if (e.HasNewItem)
			{
				foreach (var item in e.NewItems)
				{
					item?.ActualPackage?.PropertyChanged.Subscribe(Package_OnPropertyChanged);

					item?.ActualPackage?.Definition.PropertyChanged.Subscribe(PackageDefinitionChanged);
					item?.ActualPackage?.Definition.RetryQueueSettings?.PropertyChanged.Subscribe(
						InheritedRetryQueueSettingChanged);

					item?.ActualPackage?.Definition.OfflineStatus?.PropertyChanged.Subscribe(InheritedOfflineStatusChanged);
				}
			}
			else if (e.HasOldItem)
			{
				foreach (var item in e.OldItems)
				{
					item?.ActualPackage?.PropertyChanged.Unsubscribe(Package_OnPropertyChanged);

					item?.ActualPackage?.Definition.PropertyChanged.Unsubscribe(PackageDefinitionChanged);
					item?.ActualPackage?.Definition.RetryQueueSettings?.PropertyChanged.Unsubscribe(
						InheritedRetryQueueSettingChanged);

					item?.ActualPackage?.Definition.OfflineStatus?.PropertyChanged.Unsubscribe(InheritedOfflineStatusChanged);
				}
			}

			RefreshPackageWarning();
			SetOptionSettings();
			RefreshTitle();
			RefreshTargetListPackageIds();
		}

		/// <summary>
		/// Does nothing before load or when the package panel is already at its default height.
		/// Once the layout group is no taller than the two panels together, the fixed height is
		/// dropped back to the default.
		/// </summary>
		private void DeploymentWindowResized(object sender, SizeChangedEventArgs e)
		{
			if (!IsLoaded
				|| PackageDockingPanel.ItemHeight == (GridLength)BaseLayoutItem.ItemHeightProperty.GetDefaultValue())
			{
				// Not yet loaded, or already at the default height.
				return;
			}

			if (PackageTargetLayoutGroup.ActualHeight <=
				PackageDockingPanel.ActualHeight + TargetDockingPanel.ActualHeight)
			{
				// Reset to the default height so things look right.
				PackageDockingPanel.ItemHeight = (GridLength)BaseLayoutItem.ItemHeightProperty.GetDefaultValue();
			}
		}

		/// <summary>
		/// A true legacy "Last Send Notify" flag selects the report named "Notification" (null if
		/// none exists). Otherwise the id stored under "Last Report Id" is parsed.
		/// </summary>
		private static DetailReportDefinitionId GetLastReportId(UISettings settings)
		{
			DetailReportDefinitionId id = null;
			if (settings.ReadBoolean("Last Send Notify", defaultValue: false))
			{
				var builtIn = DetailReportDefinition.OpenAll()
					.FirstOrDefault(item => item.Name.Equals("Notification"));
				if (builtIn != null) { id = builtIn.Id; }
			}
			else
			{
				id = settings.ReadString("Last Report Id", string.Empty).AsRowId<DetailReportDefinitionId>();
			}

			return id;
		}

		/// <summary>
		/// Recomputes only for the three fields that SetOfflineStatus compares.
		/// </summary>
		private void InheritedOfflineStatusChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.HasProperty(OfflineStatusViewModel.IsInheritedProperty.Name) ||
				e.HasProperty(OfflineStatusViewModel.UsePingProperty.Name) ||
				e.HasProperty(OfflineStatusViewModel.TryWolProperty.Name))
			{
				SetOfflineStatus();
			}
		}

		private void InheritedRetryQueueSettingChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.HasProperty(RetryQueueSettingsViewModel.IsInheritedProperty.Name) ||
				e.HasProperty(RetryQueueSettingsViewModel.RetryMaxTriesProperty.Name) ||
				e.HasProperty(RetryQueueSettingsViewModel.IsRetryEnabledProperty.Name))
			{
				SetRetryQueueSettings();
			}
		}

		/// <summary>
		/// Also runs when Open first assigns CopyMode, so the first deployment's copy mode is
		/// applied to all of them.
		/// </summary>
		private static void OnCopyModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DeploymentWindow window)
			{
				// Set all deployments, it is not possible to set different copy modes at the same time.
				window.Deployments.ForEach(item => { item.CopyMode = window.CopyMode; });
			}
		}

		private static void OnCredentialsIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DeploymentWindow)?.Deployments.ForEach(item => { item.CredentialsId = (d as DeploymentWindow).CredentialsId; });
		}

		private static void OnInheritedRetryQueueSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DeploymentWindow)?.InheritedRetryQueueSettingsChanged?.Invoke(d, e);
		}

		/// <summary>
		/// A null profile is ignored, so clearing the window's profile leaves each deployment's
		/// profile unchanged.
		/// </summary>
		private static void OnInventoryScanProfileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DeploymentWindow window && window.InventoryScanProfile != null)
			{
				// Set all deployments, it is not possible to set different profiles at the same time.
				window.Deployments.ForEach(item => { item.InventoryScanProfile = window.InventoryScanProfile; });
			}
		}

		/// <summary>
		/// Replacing the OfflineStatus object copies its values into every deployment.
		/// </summary>
		private static void OnOfflineStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DeploymentWindow)?.ResetOfflineStatus();
		}

		/// <summary>
		/// Off the view-model thread it re-queues itself asynchronously. When the user turns off
		/// inheritance, ping and wake start from the first deployment's inherited values instead of
		/// the defaults. Every change then copies the window's values to all deployments.
		/// </summary>
		private void OnOfflineStatusPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!ViewModelThreads.CanInvokeDirectly)
			{
				ViewModelThreads.BeginInvoke(() => OnOfflineStatusPropertyChanged(sender, e));
				return;
			}

			if (e.HasProperty(OfflineStatusViewModel.IsInheritedProperty.Name))
			{
				if (!OfflineStatus.IsInherited)
				{
					var first = Deployments.FirstOrDefault()?.InheritedOfflineStatus;
					if (first != null)
					{
						OfflineStatus.UsePing = first.UsePing;
						OfflineStatus.TryWol = first.TryWol;
					}
				}
			}

			ResetOfflineStatus();
		}

		private static void OnRetryQueueSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DeploymentWindow)?.ResetRetryQueueSettings();
		}

		/// <summary>
		/// When the user turns off inheritance, the retry fields are seeded from the first
		/// deployment's inherited settings. Every change is then copied to all deployments.
		/// </summary>
		private void OnRetryQueueSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.HasProperty(RetryQueueSettingsViewModel.IsInheritedProperty.Name)
			&& !RetryQueueSettings.IsInherited)
			{
				var first = Deployments.FirstOrDefault();
				if (first?.InheritedRetryQueueSettings != null)
				{
					RetryQueueSettings.IsRetryEnabled = first.InheritedRetryQueueSettings.IsRetryEnabled;
					RetryQueueSettings.RetryMaxTries = first.InheritedRetryQueueSettings.RetryMaxTries;
				}
			}

			ResetRetryQueueSettings();
		}

		private static void OnRunAsValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DeploymentWindow window)
			{
				window.Deployments.ForEach(item => { item.RunAs = window.RunAsValue; });
			}
		}

		private static void OnScanAfterDeploymentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DeploymentWindow window)
			{
				// Set all deployments, it is not possible to set different scan afters at the same time.
				window.Deployments.ForEach(item => { item.ScanAfterDeployment = window.ScanAfterDeployment; });
			}
		}

		private static void OnSendNotifyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DeploymentWindow window)
			{
				window.Deployments.ForEach(item => { item.SendNotify = window.SendNotify; });
			}
		}

		private static void OnTargetsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as DeploymentWindow)?.TargetsChanged?.Invoke(d, e);
		}

		private static void OnUseZALVOTOInventoryUserChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DeploymentWindow window)
			{
				window.Deployments.ForEach(item => { item.UseZALVOTOInventoryUser = window.UseZALVOTOInventoryUser; });
			}
		}

		/// <summary>
		/// Wraps a single deployment in a list; no TargetsArgs is passed, so the remembered targets
		/// can be restored on load.
		/// </summary>
		public static void Open(DeploymentViewModel deployment, bool isRedeploy, bool redirectToPackagePage = true,
			Action<IEnumerable<DeploymentId>> runAfterSave = null)
		{
			Open(new List<DeploymentViewModel> { deployment }, isRedeploy, redirectToPackagePage, runAfterSave);
		}

		/// <summary>
		/// The constructor runs before any saved settings are applied. For a new deployment, run-as
		/// is cleared and the last credentials (and, in compatible mode, the inventory-user flag)
		/// are loaded. The notify report is loaded for every call. The window properties are then
		/// set from the first deployment, and their callbacks copy those values to all deployments,
		/// so the first deployment's settings apply to the whole set.
		/// </summary>
		public static void Open([NotNull] List<DeploymentViewModel> deployments, bool isRedeploy,
			bool redirectToPackagePage = true, Action<IEnumerable<DeploymentId>> runAfterSave = null, TargetsArgs targets = null)
		{
			var window = new DeploymentWindow(deployments, isRedeploy, targets != null)
			{
				_redirectToPackagePage = redirectToPackagePage,
				_selectAfterSave = runAfterSave,
			};
			using (var settings = window.Settings())
			{
				if (!isRedeploy)
				{
					var credentials = settings.ReadString("Last User ID", string.Empty).AsRowId<CredentialsId>();
					var useInventoryUser = settings.ReadBoolean(UseZALVOTOInventoryScanUserRegKey, false);
					deployments.ForEach(item => item.RunAs = null);
					deployments.ForEach(item => item.CredentialsId = credentials);

					if (ZALVOTOSiblingInstallationViewModel.BaseCurrent.IsCompatibleMode)
					{
						deployments.ForEach(item => item.UseZALVOTOInventoryUser = useInventoryUser);
					}

					window.CredentialsId = credentials;
				}

				var sendNotify = GetLastReportId(settings);
				// this is only relevant here if we do a redeploy and if we have 
				// multiple deployments
				deployments.ForEach(item => { item.SendNotify = sendNotify; });
			}

			if (ZALVOTOSiblingInstallationViewModel.BaseCurrent.IsCompatibleMode)
			{
				// Comparing with true maps a missing deployment or a null flag to false.
				window.UseZALVOTOInventoryUser = deployments.FirstOrDefault()?.UseZALVOTOInventoryUser == true;
			}

			var deploymentView = deployments.FirstOrDefault();
			window.RunAsValue = deploymentView?.RunAs;
			window.SendNotify = deploymentView?.SendNotify;
			window.ScanAfterDeployment = deploymentView?.ScanAfterDeployment;
			window.InventoryScanProfile = deploymentView?.InventoryScanProfile;
			// For an empty list this falls back to Always, not the registered default of Never.
			window.CopyMode = deployments.FirstOrDefault()?.CopyMode ?? AppliedCopyMode.Always;

			if (targets != null)
			{
				window.TargetsEditor.RetrieveTargetsAsync(targets);
			}

			window.Show();
		}

		private void OpenPackage_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Marks the command handled so it is not passed further up.
			e.CanExecute = e.Parameter is PackageViewModel;
			e.Handled = true;
		}

		private void OpenPackage_OnExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter is PackageViewModel package)
			{
				PackageWindow.Open(package, null, null, PackageWindow.PackageTabs.None);
			}
			e.Handled = true;
		}

		/// <summary>
		/// Only a change to CanDeploy affects the warning flag. The refresh is marshalled to the
		/// view-model thread.
		/// </summary>
		private void Package_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.HasProperty(PackageViewModel.CanDeployProperty))
			{
				ViewModelThreads.InvokeOrBegin(RefreshPackageWarning);
			}
		}

		/// <summary>
		/// Each Actual* property triggers only its own recomputation. One event naming several
		/// properties can trigger more than one.
		/// </summary>
		private void PackageDefinitionChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.HasProperty(PackageDefinitionViewModel.ActualRunAsProperty))
			{
				SetRunAs();
			}

			if (e.HasProperty(PackageDefinitionViewModel.ActualCopyModeProperty))
			{
				SetCopyMode();
			}

			if (e.HasProperty(PackageDefinitionViewModel.ActualScanAfterDeploymentProperty,
				PackageDefinitionViewModel.ActualInventoryScanProfileProperty))
			{
				SetScanAfter();
			}
		}

		/// <summary>
		/// For example, in an 800-pixel window a package panel that loads at 450 pixels is switched
		/// to the default auto height.
		/// </summary>
		private void PackageDockingPanel_OnLoaded(object sender, RoutedEventArgs e)
		{
			if (!(sender is DockingPanel dockingPanel))
			{
				return;
			}

			var editorHeight = Height;
			if (dockingPanel.ActualHeight > editorHeight / 2)
			{
				// If the panel takes more than half of the window, use auto-sizing instead.
				dockingPanel.ItemHeight = (GridLength)BaseLayoutItem.ItemHeightProperty.GetDefaultValue();
			}
		}

		/// <summary>
		/// Closes the window, on the view-model thread, when a removed package backs any of its
		/// deployments. Removals before the window has loaded are ignored.
		/// </summary>
		private void PackagesChanged(object sender, NotifyCollectionChangedEventArgs<PackageViewModel> e)
		{
			if (e.HasOldItem && IsLoaded)
			{
				// Close the deployment window if a package was deleted.
				if (e.OldItems.Select(item => item.Id).Intersect(Deployments.Select(item => item.PackageId))
					.IsNotEmpty())
				{
					ViewModelThreads.InvokeOrBegin(Close);
				}
			}
		}

		private void PropertiesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CredentialsPreferencesWindow.Open();
		}

		/// <summary>
		/// A deployment triggers the warning if it has no package, or if its package cannot deploy
		/// and the user may modify it. For example, an undeployable package without modify
		/// permission raises no warning.
		/// </summary>
		private void RefreshPackageWarning()
		{
			APackageHasWarning = Deployments.Any(item =>
				item.ActualPackage == null || (!item.ActualPackage.CanDeploy && item.RBACManager.HasPermissionToModify));
		}

		/// <summary>
		/// A package id is set only for exactly one deployment; otherwise the editor and the dummy
		/// target both get null.
		/// </summary>
		private void RefreshTargetListPackageIds()
		{
			var packageId = Deployments.Count == 1 ? Deployments.Single().PackageId : null;
			TargetsEditor.PackageId = packageId;
			DummyTarget.SetPackage(packageId, null, null);
		}

		private void RefreshTitle()
		{
			ViewModelThreads.InvokeOrBegin(() =>
			{
				if (Deployments.Count == 1)
				{
					Title = string.Format(DeployAppStrings.Deployment_Window_Title_Single_Deployment,
						Deployments.FirstOrDefault()?.PackageName);
				}
				else
				{
					Title = DeployAppStrings.Deployment_Window_Title_Multiple_Deployment;
				}
			});
		}

		/// <summary>
		/// Copies the window's three offline fields into each given deployment, or into all of them
		/// when none are given. A null window status copies nothing.
		/// </summary>
		private void ResetOfflineStatus(IEnumerable<DeploymentViewModel> deployments = null)
		{
			(deployments ?? Deployments).Select(item => item.OfflineStatus).ForEach(item =>
			{
				var offlineStatus = OfflineStatus;
				if (offlineStatus != null)
				{
					item.IsInherited = offlineStatus.IsInherited;
					item.UsePing = offlineStatus.UsePing;
					item.TryWol = offlineStatus.TryWol;
				}
			});
		}

		/// <summary>
		/// Uses the same rule as ResetOfflineStatus, for the retry enable flag, the maximum number
		/// of tries and inheritance.
		/// </summary>
		private void ResetRetryQueueSettings(IEnumerable<DeploymentViewModel> deployments = null)
		{
			(deployments ?? Deployments).Select(item => item.RetryQueueSettings).ForEach(item =>
			{
				var retryQueueSettings = RetryQueueSettings;
				if (retryQueueSettings != null)
				{
					item.IsInherited = retryQueueSettings.IsInherited;
					item.IsRetryEnabled = retryQueueSettings.IsRetryEnabled;
					item.RetryMaxTries = retryQueueSettings.RetryMaxTries;
				}
			});
		}

		/// <summary>
		/// Requires a loaded window, at least one deployment, and every deployment able to save.
		/// The license check depends only on RunAsValue, so it gives the same answer for each
		/// deployment.
		/// </summary>
		private void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsLoaded && Deployments.Any() && Deployments.All(depl => depl.CanSave) &&
						Deployments.All(depl => RunAsValue.IsLicenseValid());
		}

		/// <summary>
		/// If RBAC blocks the save, the method returns early and the window stays open. Otherwise
		/// settings are written, the window is closed, and analytics are tracked before each
		/// deployment is saved. A PackageMissingException is shown in a modal dialog; any other
		/// exception propagates. The redirect and callback still use Deployments after Close.
		/// </summary>
		private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Prompt.ShowWaitPointer();
			var saveBlocked = Deployments.FirstOrDefault()?.RBACManager?.SaveDeploymentsBlocked(Deployments.Count);
			if (saveBlocked == true) { return; }

			using (var settings = this.Settings())
			{
				settings.WriteString("Last User ID", CredentialsBox.Credentials?.CredentialsId.AsString() ?? string.Empty);
				if (ZALVOTOSiblingInstallationViewModel.BaseCurrent.IsCompatibleMode)
				{
					settings.WriteBoolean(UseZALVOTOInventoryScanUserRegKey, UseZALVOTOInventoryUser);
				}

				// First() relies on the CanExecute rule that at least one deployment exists.
				settings.WriteString("Last Report Id", Deployments.First().SendNotify.AsString());
				settings.WriteObject("Last Send Notify", null, null);

				// Only the names of the first deployment's computer targets are remembered. An
				// unchecked box stores an empty value instead.
				if (RememberForNextTimeBox.IsChecked.AsBool())
				{
					var targets =
						Deployments.First()
							.Targets.OfType<TargetComputerViewModel>()
							.Select(item => item.Name)
							.ToList();
					settings.WriteStrings("Last Targets", targets);
				}
				else
				{
					settings.WriteString("Last Targets", string.Empty, string.Empty);
				}
			}

			Close();
			try
			{
				if (!ZALVOTOSiblingInstallationViewModel.BaseCurrent.IsCompatibleMode)
				{
					Deployments.ForEach(deployment => deployment.UseZALVOTOInventoryUser = false);
				}

				// Track how many deployments are started.
				MixPanelAnalyticTracker.Current.TrackSingleEvent(AnalyticEventName.DeploymentStarted,
					AnalyticsUsersClient.Current.GetAnalyticsUserId(User.Current.ID),
					new { NumberOfDeployments = Deployments.Count, NumberOfTargets = Targets.Count },
					AnalyticsSettings.Current.UseAnalytics);
				Deployments.ForEach(deployment => { deployment.Save(); });
				if (ProductLicenseViewModel.Current.IsEnterpriseMode && IsPrioritized)
				{
					DeploymentComputerClient.Current.Prioritize(
						Deployments.Select(item => item.Id).ToHashSet());
				}
			}
			catch (PackageMissingException ex)
			{
				DiagnoseWindow.Show(Error.Create(ex), isModal: true);
			}

			if (_redirectToPackagePage && Deployments.Count == 1)
			{
				Deployments.First().Commands.GotoPage.Execute();
			}
			else if (_redirectToPackagePage && Deployments.Count > 1)
			{
				AllDeploymentsViewModel.CommandHandlers.GotoAllDeploymentsPageSelectDeploymentsPublish(
					Deployments.Select(item => item.Model.Id));
			}

			_selectAfterSave?.Invoke(Deployments.Select(item=> item.Id));

			App.MainWindow.Activate();
		}

		/// <summary>
		/// Assigns the named credential directly to each deployment, leaving the window's
		/// CredentialsId unchanged. An unknown name does nothing.
		/// </summary>
		private void SetDeploymentUser_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (Deployments != null)
			{
				var user = CredentialsClient.Current.OpenByName(e.Parameter.AsString());
				if (user != null)
				{
					Deployments.ForEach(item => item.CredentialsId = user.Id);
				}
			}
		}

		/// <summary>
		/// A starting step can be chosen only when there is exactly one deployment.
		/// </summary>
		private void SetStartingStep_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = Deployments.Count == 1 &&
						TargetPackageComputerViewModel.CanSetStartingTargets(e
							.Parameter as TargetPackageComputerViewModel.StepSelectionMenuItemArgs);
		}

		/// <summary>
		/// Applies the chosen starting step to the dummy target and to every package-computer
		/// target.
		/// </summary>
		private void SetStartingStep_OnExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter is TargetPackageComputerViewModel.StepSelectionMenuItemArgs param)
			{
				DummyTarget.SetPackage(param.PackageId, param.PackageStepId, param.Parents);
				Targets.OfType<TargetPackageComputerViewModel>().ForEach(item =>
				{
					item.SetPackage(param.PackageId, param.PackageStepId, param.Parents);
				});
			}
		}

		private void TargetPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.HasProperty(TargetPackageComputerViewModel.StartStepDisplayProperty))
			{
				ViewModelThreads.InvokeOrBegin(() => TargetStepChangedFlag = !TargetStepChangedFlag);
			}
		}

		/// <summary>
		/// Keeps each deployment's model targets in step with the window list. Removed targets are
		/// unsubscribed and removed from every deployment. Added targets are subscribed and added
		/// to each deployment that lacks them. A target that is not a package-computer target
		/// throws NotSupportedException.
		/// </summary>
		private void TargetsAddedRemoved(object sender, NotifyListChangedEventArgs<TargetViewModel> e)
		{
			if (e.HasOldItem)
			{
				e.OldItems.ForEach(item => item.PropertyChanged.Unsubscribe(TargetPropertyChanged));

				var oldModels = e.OldItems.Select(item => item.Model).ToList();
				Deployments.ForEach(item =>
				{
					item.Model.Targets.RemoveWhere(model => oldModels.Contains(model));
				});
			}

			if (e.HasNewItem)
			{
				e.NewItems.ForEach(item => item.PropertyChanged.Subscribe(TargetPropertyChanged));

				Deployments.ForEach(deployment =>
				{
					foreach (var item in e.NewItems)
					{
						if (item is TargetPackageComputerViewModel model)
						{
							// With one deployment, a target that already carries a package and
							// start step passes them to the dummy. Otherwise the target is bound
							// to that deployment's package with no start step.
							if (Deployments.Count == 1)
							{
								if (model.PackageId != null && model.StartStep != null)
								{
									DummyTarget.SetPackage(model.PackageId, model.StartStep, model.Parents);
								}
								else
								{
									model.SetPackage(Deployments.Single().PackageId, null, null);
								}
							}

							// Deployments may not contain the target, don't add duplicates
							deployment.Model.Targets.AddIf(() => !deployment.Model.Targets.Contains(item.Model),
								model.Model);
						}
						else throw new NotSupportedException();
					}
				});
			}
		}

		/// <summary>
		/// In non-free license modes, the last report id is applied to every deployment, replacing
		/// what Open assigned. The remembered targets are restored only when the list is empty and
		/// Open received no targets. The remember box is checked whenever targets are present.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			using (var settings = this.Settings())
			{
				if (ProductLicenseViewModel.Current.IsNotFreeMode)
				{
					var lastSend = GetLastReportId(settings);
					Deployments.ForEach(item =>
					{
						item.SendNotify = lastSend;
					});
				}

				TargetsEditor.ComputerNameBox.Focus();

				if (Targets.IsEmpty() && !_isTargetListProvided)
				{
					var lastTarget = settings.ReadStrings("Last Targets").ToList();
					if (lastTarget.IsNotEmpty())
					{
						Targets.AddItems(lastTarget.Select(item => new TargetPackageComputerViewModel(new TargetPackageComputer(item))));
					}

					if (Targets.IsNotEmpty())
					{
						RememberForNextTimeBox.IsChecked = true;
					}
				}
			}
		}
	}
}
