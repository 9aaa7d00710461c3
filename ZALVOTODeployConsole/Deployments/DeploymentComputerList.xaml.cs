/*
 * A WPF control that lists the computers of deployments in a DevExpress grid and offers abort,
 * redeploy, open-steps, output, remote-repair and inventory commands on them. The read-only
 * Computers property is filled in two ways: a DeploymentViewModel data context builds a collection
 * directly, while changes to SelectedDeployments restart a 250 ms one-shot timer whose handler
 * cancels the running lookup and builds a new collection on the view-model thread. Each time
 * Computers changes, the property and list subscriptions move from the old collection to the new
 * one, so status, step or membership changes queue a grid re-sort. When loading completes, the
 * first computer is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Authentication;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.Diagnostics;
using QuabeNix.General;
using QuabeNix.Issues;
using QuabeNix.Output;
using static QuabeNix.ZALVOTODeploy.ConsoleCommands;
using QuabeNix.ZALVOTODeploy.Integration;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
using QuabeNix.Remote.Agent;
using QuabeNix.Runner;
using QuabeNix.Threading;
using DevExpress.Xpf.Grid;

namespace QuabeNix.ZALVOTODeploy.Deployments
{
	internal sealed partial class DeploymentComputerList : PrintableControl
	{
		#region Constructor

		static DeploymentComputerList()
		{
			// Computers is registered read-only, so only code holding the key can set it; its
			// callback raises the instance ComputersChanged event.
			_computersProperty = DependencyProperty.RegisterReadOnly("Computers", typeof(DeploymentComputerViewModelCollection), typeof(DeploymentComputerList), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(DeploymentComputerList.OnComputersChanged)));
			SelectedDeploymentsProperty = DependencyProperty.Register("SelectedDeployments", typeof(SelectedDeploymentsCollection), typeof(DeploymentComputerList), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(DeploymentComputerList.OnSelectedDeploymentsChanged)));
			// The command is static and shared by every instance, so it takes the computers as its
			// parameter instead of reading any control's selection.
			OpenComputerInInventory = new RelayCommand<IEnumerable<DeploymentComputerViewModel>>(OpenComputerInInventoryExecuted, OpenComputerInInventoryCanExecute);
			// Runs once per process, because this is the static constructor, rather than once per
			// control.
			DiagnosePanel.DisplayOnlyErrorTypes.Add(Assertion.NotNull(typeof(AbortedException).FullName));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeploymentComputerList"/> class.
		/// </summary>
		public DeploymentComputerList()
		{
			this.InitializeComponent();
			List = ListView;
			using (UISettings settings = this.Settings())
			{
				settings.UpgradeFrom("AllDeploymentComputersList");
			}
			// Elapsed fires on a thread-pool thread. The previous lookup is cancelled and a fresh
			// token is created before the rebuild, and the rebuild is marshalled because Computers
			// is a dependency property.
			_updateDeploymentComputersTimer.Elapsed += delegate(object timerSender, ElapsedEventArgs args)
			{
				ComputerLookupCancellationToken?.Cancel();
				ComputerLookupCancellationToken = new CancellationTokenSource();
				ViewModelThreads.InvokeOrBegin(delegate
				{
					Computers = DeploymentComputerViewModelCollection.Create(SelectedDeployments.AsList(), ComputerLookupCancellationToken.Token, OnComputerLoadCompleted);
				});
			};
			ComputersChanged += HandleComputersChanged;
		}

		#endregion

		#region Fields

		[NotNull]
		private static readonly DependencyPropertyKey _computersProperty;

		[NotNull]
		public static readonly DependencyProperty SelectedDeploymentsProperty;

		/// <summary>
		/// With AutoReset off, the timer fires once per Restart. A burst of selection changes less
		/// than 250 ms apart therefore yields a single rebuild.
		/// </summary>
		private readonly System.Timers.Timer _updateDeploymentComputersTimer = new System.Timers.Timer(250.0)
		{
			AutoReset = false
		};

		private readonly TableGridView List;

		/// <summary>
		/// Replaced on every timer tick; CancelComputerLookup and the next tick cancel whichever
		/// source is current.
		/// </summary>
		private CancellationTokenSource ComputerLookupCancellationToken;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the selected computers in the Deployment Computer List.
		/// </summary>
		public SelectedDeploymentComputersCollection SelectedComputers { get; } = new SelectedDeploymentComputersCollection();

		protected override BindingFlags BindingOptions => BindingFlags.ViewModel;

		[CanBeNull]
		public DeploymentComputerViewModelCollection Computers
		{
			get
			{
				return (DeploymentComputerViewModelCollection)GetValue(ComputersProperty);
			}

			private set
			{
				SetValue(_computersProperty, value);
			}
		}

		public static DependencyProperty ComputersProperty => _computersProperty.DependencyProperty;

		[NotNull]
		public static RelayCommand<IEnumerable<DeploymentComputerViewModel>> OpenComputerInInventory { get; }

		protected override IEnumerable<DependencyObject> PrintableChildren
		{
			get
			{
				yield return this.ListView;
			}
		}

		public SelectedDeploymentsCollection SelectedDeployments
		{
			get
			{
				return (SelectedDeploymentsCollection)GetValue(SelectedDeploymentsProperty);
			}

			set
			{
				SetValue(DeploymentComputerList.SelectedDeploymentsProperty, value);
			}
		}

		#endregion

		#region Events

		public event DependencyPropertyChangedEventHandler ComputersChanged;

		#endregion

		#region Methods

		/// <summary>
		/// Enabled only when the control is loaded, a row is selected, at least one selected
		/// computer is unfinished, and no selected computer's RBAC manager reports
		/// HasPermissionToModify as false. A null manager counts as allowed, and any exception
		/// leaves the command disabled.
		/// </summary>
		private void AbortCommand_CanExecute([NotNull] object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded)
			{
				return;
			}
			try
			{
				e.CanExecute = List.Grid.SelectedItems.Count > 0
					&& this.SelectedComputers.Any((DeploymentComputerViewModel item) => !item.IsFinished)
					&& !this.SelectedComputers.Any(delegate(DeploymentComputerViewModel item)
					{
						return item?.Deployment?.RBACManager?.HasPermissionToModify == false;
					});
				e.Handled = true;
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		private void AbortCommand_Executed([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				int count = this.SelectedComputers.Count();
				if (count != 0)
				{
					// Only the first selected computer's RBAC manager decides whether aborting
					// count computers is blocked. For example, with 3 selected and
					// AbortDeploymentsBlocked(3) returning true, none are aborted; with no
					// manager, all are aborted.
					var rbacManager = this.SelectedComputers.FirstOrDefault()?.Deployment?.RBACManager;
					if (!(rbacManager?.AbortDeploymentsBlocked(count) ?? false))
					{
						foreach (DeploymentComputerViewModel selectedComputer in this.SelectedComputers)
						{
							selectedComputer.Abort();
							selectedComputer.Deployment?.RBACManager?.LogDeploymentAborted();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		public void CancelComputerLookup()
		{
			ComputerLookupCancellationToken?.Cancel();
		}

		/// <summary>
		/// Adding or removing computers can change their order, so a sort is queued.
		/// </summary>
		private void ComputerListChanged(object sender, NotifyCollectionChangedEventArgs<DeploymentComputerViewModel> e)
		{
			List.QueueReapplySort();
		}

		private void ComputerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only status-text or step-display changes re-sort, and other property changes leave
			// the order alone.
			if (e.HasProperty(DeploymentComputerViewModel.StatusTextProperty.Name, DeploymentComputerViewModel.StepDisplayProperty.Name))
			{
				List.QueueReapplySort();
			}
		}

		/// <summary>
		/// Marking the event handled with CanExecute false keeps Delete disabled here, even if an
		/// outer element has a handler for it.
		/// </summary>
		private void Delete_OnCanExecute([NotNull] object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The timer is released only on explicit disposal.
				_updateDeploymentComputersTimer.Dispose();
			}
		}

		/// <summary>
		/// For RunTime, a row without a value sorts before one with a value, and two rows without
		/// values are equal. For example, null versus 5 minutes gives -1. Other columns fall
		/// through to the grid's default sort.
		/// </summary>
		private void GridControl_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			if (e.Row1 is DeploymentComputerViewModel firstEntryObj)
			{
				if (e.Row2 is DeploymentComputerViewModel secondEntryObj)
				{
					if (e.Column == RunTimeColumn)
					{
						if (!firstEntryObj.RunTime.HasValue && secondEntryObj.RunTime.HasValue)
						{
							e.Result = -1;
						}
						else if (firstEntryObj.RunTime.HasValue && !secondEntryObj.RunTime.HasValue)
						{
							e.Result = 1;
						}
						else if (!firstEntryObj.RunTime.HasValue && !secondEntryObj.RunTime.HasValue)
						{
							e.Result = 0;
						}
						else
						{
							e.Result = (firstEntryObj.RunTime > secondEntryObj.RunTime) ? 1 : ((firstEntryObj.RunTime < secondEntryObj.RunTime) ? (-1) : 0);
						}
						e.Handled = true;
					}
					// Only applies when both rows are queued, and then non-prioritized rows sort
					// before prioritized ones. Otherwise the status column uses the default
					// comparison.
					if (e.Column == StatusTextColumn && firstEntryObj.IsQueued && secondEntryObj.IsQueued)
					{
						if (firstEntryObj.Prioritized == null && secondEntryObj.Prioritized == null)
						{
							e.Result = 0;
						}
						else if (firstEntryObj.Prioritized != null && secondEntryObj.Prioritized != null)
						{
							e.Result = 0;
						}
						else if (firstEntryObj.Prioritized != null && secondEntryObj.Prioritized == null)
						{
							e.Result = 1;
						}
						else if (firstEntryObj.Prioritized == null && secondEntryObj.Prioritized != null)
						{
							e.Result = -1;
						}
						e.Handled = true;
					}
				}
			}
		}

		private void HandleComputersChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The old collection is unbound first so a replaced collection can no longer trigger
			// re-sorts on this control.
			if (e.OldValue is DeploymentComputerViewModelCollection oldComputerCollection)
			{
				oldComputerCollection.Values.UnbindPropertyChangedTo(ComputerPropertyChanged);
				oldComputerCollection.Values.Changed.Unsubscribe(ComputerListChanged);
			}
			if (e.NewValue is DeploymentComputerViewModelCollection newComputerCollection)
			{
				newComputerCollection.Values.BindPropertyChanged(ComputerPropertyChanged);
				newComputerCollection.Values.Changed.Subscribe(ComputerListChanged);
			}
		}

		protected override void InvalidatePrintSource()
		{
			this.PrintableChildren.OfType<IPrintSourceProviderBase>().ForEach(delegate(IPrintSourceProviderBase item)
			{
				item.InvalidatePrintSource();
			});
		}

		/// <summary>
		/// May be invoked from the loading code's thread, so the selection is marshalled. It is
		/// skipped if the control has been unloaded or the collection is empty or gone.
		/// </summary>
		private void OnComputerLoadCompleted()
		{
			ViewModelThreads.InvokeOrBegin(delegate
			{
				if (IsLoaded && Computers != null && Computers.Any())
				{
					ListView.Grid.SelectedItem = Computers.First().Value;
				}
			});
		}

		private static void OnComputersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DeploymentComputerList listControl)
			{
				// Forwards the static callback to the instance event, which the constructor wires
				// to HandleComputersChanged.
				listControl.ComputersChanged?.Invoke(d, e);
			}
		}

		/// <summary>
		/// The old collection is unsubscribed and the new one subscribed. The handler is then
		/// called at once so the initial contents schedule a rebuild. Setting null leaves Computers
		/// at its last value.
		/// </summary>
		private static void OnSelectedDeploymentsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DeploymentComputerList listControl)
			{
				(e.OldValue as SelectedDeploymentsCollection)?.Changed.Unsubscribe(listControl.SelectedDeploymentsChanged);
				if (listControl.SelectedDeployments != null)
				{
					listControl.SelectedDeployments.Changed.Subscribe(listControl.SelectedDeploymentsChanged);
					listControl.SelectedDeploymentsChanged(null, null);
				}
			}
		}

		private void OpenCommand_CanExecute([NotNull] object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded)
			{
				return;
			}
			try
			{
				// Uses the focused row (CurrentItem) rather than the selection, so it acts on one
				// computer only.
				e.CanExecute = (List.Grid.CurrentItem != null);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		private void OpenCommand_Executed([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				if (List.Grid.CurrentItem is DeploymentComputerViewModel currentComputer)
				{
					DeploymentComputerStepsWindow.Open(currentComputer);
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private static bool OpenComputerInInventoryCanExecute(IEnumerable<DeploymentComputerViewModel> computers)
		{
			// Disabled unless the inventory installation is in compatible mode. Computers with
			// empty names are dropped before the integration is asked.
			if (!ZALVOTOInventoryInstallation.Current.IsCompatibleMode)
			{
				return false;
			}
			return ZALVOTOInventoryIntegration.OpenComputerInInventoryCanExecute(from item in computers
			select item.Name into item
			where item.IsNotEmpty()
			select item);
		}

		private static void OpenComputerInInventoryExecuted(IEnumerable<DeploymentComputerViewModel> computers)
		{
			ZALVOTOInventoryIntegration.OpenComputerInInventory(from item in computers
			select item.Name into item
			where item.IsNotEmpty()
			select item);
		}

		private void OpenOutput_Executed([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			Prompt.ShowWaitPointer();
			// The command parameter carries the row; a parameter of any other type does nothing
			// beyond showing the wait pointer.
			if (e.Parameter is DeploymentComputerViewModel target)
			{
				target.OpenLog();
			}
		}

		private void RedeployCommand_CanExecute([NotNull] object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded)
			{
				return;
			}
			try
			{
				// Parent becomes null here if it is not an IInputElement.
				e.CanExecute = Redeploy.CanExecute(SelectedComputers, Parent as IInputElement);
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		private void RedeployCommand_Executed([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				Redeploy.Execute(this.SelectedComputers, Parent as IInputElement);
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void RemoteRepairOpen_Executed([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				List<DeploymentComputerViewModel> selectedComputers = this.SelectedComputers.ToList();
				// Acts only when exactly one computer is selected. Otherwise the event stays
				// unhandled and nothing opens.
				if (selectedComputers.Count == 1)
				{
					DeploymentComputerViewModel currentComputer = selectedComputers.First();
					// The deployment's own credentials take precedence, with the current default
					// credentials as fallback.
					CredentialsViewModel credentials = currentComputer.Deployment.Credentials ?? CredentialsViewModel.Default.Current;
					RemoteRepair.Open(currentComputer.Name, credentials.UserName, credentials.Password);
					e.Handled = true;
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private void SelectedDeploymentsChanged(object sender, NotifyListChangedEventArgs<DeploymentViewModel> e)
		{
			// Restarting the timer defers the rebuild, so rapid selection changes collapse into
			// one.
			_updateDeploymentComputersTimer.Restart();
		}

		private void This_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Clearing first fires HandleComputersChanged to unbind the old collection. A data
			// context that is not a DeploymentViewModel leaves the list empty.
			Computers = null;
			if (e.NewValue is DeploymentViewModel deploymentViewModel)
			{
				Computers = new DeploymentComputerViewModelCollection(deploymentViewModel, false, OnComputerLoadCompleted);
			}
		}

		#endregion
	}
}
