/*
 * An editor for a list of target filters that serves either inclusion or exclusion, as chosen by
 * IsInclusionControl. It keeps a draft NewFilter whose text follows a single selected filter and
 * tracks multi-selection in SelectedFilters. When the settings view model publishes a refreshed
 * filter, the control selects it if it belongs here, clears the draft and refocuses the entry box.
 */
using QuabeNix;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.ZALVOTODeploy;
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.ZALVOTODeploy.Preferences {
    sealed partial class TargetFilterControl {

        public TargetFilterControl() {
            // Subscribes only when the new data context is a target filters settings view model,
            // and subscribes again on each such change.
            DataContextChanged += ( s, e ) => ( DataContext as TargetFiltersSettingsViewModel )?.RefreshFilters.Subscribe( RefreshFilterList );
            // This waits for Loaded because a value for IsInclusionControl set in markup is
            // applied only after the constructor has run.
            Loaded += ( sender, args ) => NewFilter.IsInclude = IsInclusionControl;
            InitializeComponent();
            // Must follow InitializeComponent, which creates FiltersBox.
            FiltersBox.SelectedObjects = SelectedFilters;
        }

        [NotNull]
        public static readonly DependencyProperty FiltersProperty = DependencyProperty.Register( nameof( Filters ), typeof( INotifyListView<TargetFilterViewModel> ), typeof( TargetFilterControl ), new FrameworkPropertyMetadata( null ) );

        public INotifyListView<TargetFilterViewModel> Filters {
            get => (INotifyListView<TargetFilterViewModel>)GetValue( FiltersProperty );
            set => SetValue( FiltersProperty, value );
        }

        [NotNull]
        public static readonly DependencyProperty IsInclusionControlProperty = DependencyProperty.Register( nameof( IsInclusionControl ), typeof( bool ), typeof( TargetFilterControl ), new FrameworkPropertyMetadata( false ) );

        public bool IsInclusionControl {
            get => this.GetValue<bool>( IsInclusionControlProperty );
            set => SetValue( IsInclusionControlProperty, value );
        }

        public TargetFilterViewModel NewFilter { get; } = new TargetFilterViewModel();

        [NotNull]
        public FiltersCollection SelectedFilters { get; } = new FiltersCollection();

        void FiltersBox_SelectionChanged( object sender, System.EventArgs e ) {
            // Text is copied into the draft only when one filter is selected; with none or several
            // selected, the draft is left unchanged.
            if( FiltersBox.SelectedItems.Count == 1 ) NewFilter.Filter = ( (TargetFilterViewModel)FiltersBox.SelectedItem ).Filter;
        }

        private void RefreshFilterList( TargetFilterViewModel filter ) {
            // A null filter clears the selection, and a filter of the other kind (include versus
            // exclude) is not selected here. The draft is cleared in every case.
            if( filter is null || filter.IsInclude == IsInclusionControl ) FiltersBox.SelectedItem = filter;
            NewFilter.Filter = string.Empty;
            NewFilterBox.Focus();
        }
    }

    public class FiltersCollection : AAListBoxSelectedObjects<TargetFilterViewModel> { }
}
