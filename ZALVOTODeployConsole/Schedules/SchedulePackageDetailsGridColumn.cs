/*
 * Grid column that shows each schedule's package details as one comma-separated cell and filters
 * rows by a single package. When the column loads, it binds the PackageDetails list through a
 * converter that wraps it in a PackageSet. That object raises property changes whenever the list
 * changes, a package is renamed or the license changes, so the cell text and tooltip refresh. The
 * filter popup offers "All" plus every distinct package found across the schedules in the grid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using QuabeNix.Containers;
using QuabeNix.DevEx;
using QuabeNix.License;

namespace QuabeNix.ZALVOTODeploy.Schedules {
  internal class SchedulePackageDetailsGridColumn : TableGridColumn {

    /// <summary>
    /// Wraps a live package list view so the cell can bind to Text and ToolTip.
    /// </summary>
    public sealed class PackageSet : NotifyObject, IComparable<PackageSet>, IComparable {


      [NotNull]
      public static readonly ReadOnlyNotifyProperty<PackageSet, string> ToolTipProperty = new ReadOnlyNotifyProperty<PackageSet, string>(nameof(ToolTip));


      [NotNull]
      public static readonly ReadOnlyNotifyProperty<PackageSet, string> TextProperty = new ReadOnlyNotifyProperty<PackageSet, string>(nameof(Text));


      public PackageSet([NotNull] INotifyListView<PackageDetailsViewModel> packages) {
        _packages = packages;
        _packages.BindPropertyChanged(PackagePropertyChanged);
        _packages.Changed.Subscribe((sender, args) => NotifyAllPropertiesChanged());
        ProductLicense.Current.LicenseChanged.Subscribe(OnLicenseChanged);
      }


      private readonly INotifyListView<PackageDetailsViewModel> _packages;
      private IEnumerable<PackageDetailsViewModel> ActiveSchedulePackageDetails => _packages;


      /// <summary>
      /// Recomputed on each read, sorted by upper-cased name; for example, "beta" and "Alpha" give
      /// "Alpha, beta".
      /// </summary>
      public string Text => ActiveSchedulePackageDetails
        .OrderBy(item => item.Name.ToUpper())
        .Select(item => item.Name)
        .ToStringList(", ");

      [CanBeNull]
      public string ToolTip {
        get {
          // Null rather than an empty string when there are no packages; otherwise one path per
          // line, sorted by upper-cased path.
          return _packages.Count == 0 ? null : ActiveSchedulePackageDetails
               .OrderBy(item => item.Path.ToUpper())
               .Select(item => item.Path)
               .JoinLines();
        }
      }

      public int CompareTo(object obj) {
        return CompareTo(obj as PackageSet);
      }

      public int CompareTo(PackageSet other) {
        if (other == null) {
          // A null or non-PackageSet argument compares as equal.
          return 0;
        }

        return string.Compare(Text, other.Text, StringComparison.CurrentCultureIgnoreCase);
      }

      public override bool Equals(object obj) {
        // A set equals any object found in its list, so comparing it with one package is a
        // membership test.
        return ((IEnumerable<object>) _packages).Contains(obj);
      }

      public override int GetHashCode() {
        return 0;
      }

      private void OnLicenseChanged() {
        NotifyPropertyChanged(ToolTipProperty);
        NotifyPropertyChanged(TextProperty);
      }

      private void PackagePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
        // Only name changes matter, because Text sorts and shows names.
        if (e.HasProperty(PackageDetailsViewModel.NameProperty.Name)) {
          NotifyAllPropertiesChanged();
        }
      }

      public override string ToString() {
        return Text;
      }
    }

    private sealed class FilterItem : CustomComboBoxItem {

      public FilterItem([NotNull] TableGridColumn column, [CanBeNull] PackageDetailsViewModel package) {

        // A null package builds the "All" entry, whose edit value is an empty CustomComboBoxItem
        // instead of a criteria operator.
        if (package == null) {
          DisplayValue = SharedStrings.Filter_Value_All;
          EditValue = new CustomComboBoxItem();
          return;
        }

        DisplayValue = package.Path;
        // Compares the column's field with this package, and the package is shown by its path.
        EditValue = new BinaryOperator(column.FieldName, package);
      }
    }

    public SchedulePackageDetailsGridColumn() {
      Loaded += This_Loaded;
      // Presumably maps saved layouts from the column name "PackageDetailsColumn" onto this
      // column.
      UpgradeColumnName = "PackageDetailsColumn";

      Header = DeployAppStrings.Column_Packages;
      Name = "PackagesColumn";
      Width = 200;
    }

    protected override void OnCustomColumnDisplayText(CustomColumnDisplayTextEventArgs e) {

      // Applies only when the cell value is a package-view-model sequence; other values keep the
      // default text.
      if (e.Value is IEnumerable<PackageViewModel> packages) {

        e.DisplayText = packages
          .OrderBy(item => item.Name.ToUpper())
          .Select(item => item.Name)
          .JoinWith(", ");
      }
    }

    protected override void ShowFilterPopup(FilterPopupEventArgs e) {

      var filterItems = new List<FilterItem>();
      filterItems.Add(new FilterItem(this, null));
      // Reads every schedule in the grid's source rather than only the visible rows, removes
      // duplicate packages and orders them by path ignoring case, after the "All" entry.
      filterItems.AddRange(
        ((System.Collections.IEnumerable) View.Grid.ItemsSource).Cast<ScheduleViewModel>()
        .Select(item => item.PackageDetails)
        .SelectMany(item => item)
        .Distinct()
        .OrderBy(item => item.Path, StringComparer.CurrentCultureIgnoreCase)
        .Select(item => new FilterItem(this, item)));
      e.ComboBoxEdit.ItemsSource = filterItems;
      // Marks the popup as handled so this list is the one the popup shows.
      e.Handled = true;
    }

    private void This_Loaded(object sender, System.Windows.RoutedEventArgs e) {
      // Set when the column loads rather than in the constructor, with sorting turned off.
      Binding = new System.Windows.Data.Binding(nameof(ScheduleViewModel.PackageDetails)) {
        Converter = PackageSetConverter.Current
      };
      CellTemplate = ScheduleListResources.SchedulePackageDetailsGridColumnCellTemplate;
      AllowSorting = DefaultBoolean.False;
    }

    private sealed class PackageSetConverter : System.Windows.Data.IValueConverter {

      private PackageSetConverter() { }

      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
        // Values that are not a package list view become null.
        return value is INotifyListView<PackageDetailsViewModel> viewModels
          ? new PackageSet(viewModels)
          : null;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        // One-way only; writing back from the cell is not supported.
        throw new System.NotSupportedException();
      }

      [NotNull] 
      public static PackageSetConverter Current { get; } = new PackageSetConverter();
    }
  }
}
