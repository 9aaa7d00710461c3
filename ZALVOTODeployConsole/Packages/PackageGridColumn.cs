/*
 * A grid column whose filter dropdown lists packages instead of the column's default values. When
 * the popup opens it raises GetPackages with an empty set for handlers to fill. It then shows an
 * "All" entry followed by one entry per collected package, sorted case-insensitively by path, each
 * filtering the column's field by that package.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;

using QuabeNix.DevEx;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    class PackageGridColumn: TableGridColumn
    {
        IEnumerable<FilterItem> GetPackageFilters()
        {
            var e = new GetPackagesArgs();
            OnGetPackages(e);
            // The first entry is "All", whose edit value is a bare CustomComboBoxItem rather than
            // a filter criterion.
            var items = new List<FilterItem> {new FilterItem(this, null)};
            // Upper-casing makes the order ignore case, so "a/x" sorts before "B/y".
            items.AddRange(e.Packages.OrderBy(item => item.Path.ToUpperInvariant()).Select(item => new FilterItem(this, item)));
            return items;
        }

        public event EventHandler<GetPackagesArgs> GetPackages;

        protected void OnGetPackages([NotNull] GetPackagesArgs e)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // handler unsubscribes in between.
            EventHandler<GetPackagesArgs> handler = GetPackages;
            if (handler != null)
                handler(this, e);
        }


        /// <summary>
        /// Replaces the popup's items without calling the base method.
        /// </summary>
        protected override void ShowFilterPopup(FilterPopupEventArgs e)
        {
            e.ComboBoxEdit.ItemsSource = GetPackageFilters();
        }

        class FilterItem : CustomComboBoxItem
        {
            public FilterItem(TableGridColumn column, PackageViewModel package)
            {
                if (package != null)
                {
                    DisplayValue = package.Path;
                    // The criterion compares the column's field with this package.
                    EditValue = new BinaryOperator(column.FieldName, package);
                }
                else
                {
                    DisplayValue = SharedStrings.Filter_Value_All;
                    EditValue = new CustomComboBoxItem();
                }
            }
        }

        public class GetPackagesArgs: EventArgs
        {
            public ISet<PackageViewModel> Packages
            {
                get { return _packages; }
            }

            /// <summary>
            /// A hash set, so a package added by several handlers appears only once in the
            /// dropdown.
            /// </summary>
            readonly HashSet<PackageViewModel> _packages = new HashSet<PackageViewModel>();
        }
    }
}
